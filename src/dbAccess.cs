using UnityEngine;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

/// <summary>
/// The SQLite file behind userData. Callers hand values as SQL literals: 'text' with '' for a quote,
/// or a bare number. Each is bound as a parameter holding the value it spells, so O'Neil is stored
/// as O'Neil. Table names, column names and operators are used as given.
/// </summary>
public class dbAccess : MonoBehaviour
{
    private SqliteConnection connection;
    private SqliteDataReader reader;

    /// <summary>
    /// Opens (or creates) the file in persistentDataPath; a file already open is closed first.
    /// </summary>
    public void OpenDB(string fileName)
    {
        CloseDB();
        connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, fileName));
        connection.Open();
    }

    public void CloseDB()
    {
        reader?.Dispose();
        reader = null;
        connection?.Dispose();
        connection = null;
    }

    /// <summary>
    /// Runs the SQL as it is. The reader stays open until the next call.
    /// </summary>
    public IDataReader BasicQuery(string query)
    {
        return Run(query);
    }

    /// <summary>
    /// True only when the table was made; false when it is already there.
    /// </summary>
    public bool CreateTable(string name, string[] col, string[] colType)
    {
        if (Run("SELECT name FROM sqlite_master WHERE type = 'table' AND name = $p0", name).Read())
        {
            return false;
        }

        string[] columns = col.Select((c, i) => c + " " + colType[i]).ToArray();
        Run("CREATE TABLE " + name + " (" + string.Join(", ", columns) + ")");
        return true;
    }

    /// <summary>
    /// Returns the number of rows added.
    /// </summary>
    public int InsertIntoSpecific(string tableName, string[] col, string[] values)
    {
        string[] names = values.Select((v, i) => "$p" + i).ToArray();
        Run("INSERT INTO " + tableName + " (" + string.Join(", ", col) + ") VALUES (" + string.Join(", ", names) + ")", values.Select(Literal).ToArray());
        return reader.RecordsAffected;
    }

    /// <summary>
    /// Sets cols to colsValues in the rows where every selectKeys column equals its selectValues
    /// entry; returns the number of rows changed.
    /// </summary>
    public int UpdateTable(string tableName, string[] cols, string[] colsValues, string[] selectKeys, string[] selectValues)
    {
        string[] set = cols.Select((c, i) => c + " = $p" + i).ToArray();
        string[] where = selectKeys.Select((c, i) => c + " = $p" + (cols.Length + i)).ToArray();
        Run("UPDATE " + tableName + " SET " + string.Join(", ", set) + " WHERE " + string.Join(" AND ", where), colsValues.Concat(selectValues).Select(Literal).ToArray());
        return reader.RecordsAffected;
    }

    /// <summary>
    /// Each matching row as a string[] of the selected columns.
    /// </summary>
    public ArrayList SingleSelectWhere(string tableName, string itemToSelect, string wCol, string wPar, string wValue)
    {
        Run("SELECT " + itemToSelect + " FROM " + tableName + " WHERE " + wCol + " " + wPar + " $p0", Literal(wValue));
        ArrayList rows = new ArrayList();
        while (reader.Read())
        {
            string[] row = new string[reader.FieldCount];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
            }
            rows.Add(row);
        }
        return rows;
    }

    private SqliteDataReader Run(string sql, params object[] values)
    {
        reader?.Dispose();
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            command.Parameters.AddWithValue("$p" + i, values[i]);
        }
        reader = command.ExecuteReader();
        return reader;
    }

    /// <summary>
    /// The value a literal spells: 'it''s' is the text it's, 7 a whole number, 0.5 a real one.
    /// </summary>
    private static object Literal(string value)
    {
        if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
        {
            return value.Substring(1, value.Length - 2).Replace("''", "'");
        }
        if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long whole))
        {
            return whole;
        }
        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double real))
        {
            return real;
        }
        return value;
    }
}
