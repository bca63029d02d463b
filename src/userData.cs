/*
 * Keeps game progress in a local database reached through the dbAccess helper, and moves it in and
 * out of the persistGO component on the object named "persistObject(Clone)". Start opens the
 * database file and creates the table named by tableName. Update checks every frame until that
 * object exists. On that frame it creates three tables (ball counts, a name/value table for player
 * fields, and per-enemy stats), seeding rows only when CreateTable returns true. It then either
 * loads the stored values into persistGO or writes persistGO's values back, and it does this only
 * once. Every value handed to db is SQL literal text, so strings are wrapped in single quotes and
 * numbers are not.
 */
using UnityEngine;
using System.Collections;
using System.Data;
using System;
using System.Text;
using System.Globalization;
using UnityEngine.SceneManagement;
using Vuforia;
using UnityEngine.UI;

public class userData : MonoBehaviour
{
    /// <summary>
    /// All reads and writes go through this helper, so it must be assigned before Start runs.
    /// </summary>
    public dbAccess db;

    public class userInfo
    {
        public int ballCount;
    }

    /// <summary>
    /// Status text that almost every step overwrites; it reaches the screen only when an enemy
    /// update fails in updateDataDBZ.
    /// </summary>
    private string statusString = "ppppqqaaa";
    /// <summary>
    /// Read only by update2, where it is both the key of the row to match and the prefix of the new
    /// ballName.
    /// </summary>
    private string myinfo = string.Empty;
    /// <summary>
    /// The order sets the insert order in enemyData2, and each name is also used as a key into
    /// persistGO's winsCount and challengesCount.
    /// </summary>
    private string[] enemyNames = new string[]{"BulmaKO", "KrillinKO", "KingPiccoloKO", "VegetaKO", "GohanKO", "CellKO", "FreezaKO", "Android18KO", "YamchaKO", "TienKO", "SatanKO", "RoshiKO", "OolongKO", "KamiKO"};
    /// <summary>
    /// Parallel to colType, index by index, with the same length; kp autoincrements, so inserts
    /// leave it out.
    /// </summary>
    private string[] col = new string[4] {"kp", "ballName", "myname", "ballCount"};
    private string[] colType = new string[4]{"integer primary key autoincrement","text","text", "integer"};
    
    private string description;
    /// <summary>
    /// Set once the first load or save pass has run, which stops Update from repeating it.
    /// </summary>
    private bool isLoaded;
    public userInfo info;

    private int score;
    /// <summary>
    /// Becomes true on any frame where the persist object was not yet found, and it chooses between
    /// loading and saving in Update.
    /// </summary>
    private bool justStarted;

    private GameObject alertGO;
    public string tableName;
    
    public GameObject persistObjectZ;

    private void OnGUI()
    {

    }


    /// <summary>
    /// Start runs before the first Update, so the database is open before Update creates or queries
    /// tables.
    /// </summary>
    void Start()
    {
        alertGO = GameObject.Find("alertText");
        db.OpenDB("dragonballz.db");
        db.CreateTable(tableName, col, colType);
        statusString = "Opened Data base ";

    }

    void Update()
    {
        if (!isLoaded)
        {
            // Unity names an instantiated prefab by appending "(Clone)", so this matches only the
            // spawned instance.
            if (GameObject.Find("persistObject(Clone)") != null)
            {
                persistObjectZ = GameObject.Find("persistObject(Clone)");
                persistGO pGO = persistObjectZ.GetComponent<persistGO>();

                // These locals hide the fields of the same name and describe only the ball table.
                string[] col = new string[3] { "kp", "ballName", "ballCount" };
                string[] colType = new string[3] { "integer primary key autoincrement", "text", "integer" };

                // Seeds seven rows named dbZL1 to dbZL7; for example, i = 3 gives the literal
                // 'dbZL3'.
                if (db.CreateTable("ballsDataTest6", col, colType))
                {
                    for (int i = 1; i <= 7; i++)
                    {
                        string[] ballCols = { "ballName", "ballCount" };
                        string thisBallname = "'dbZL" + i.ToString() + "'";

                        string[] ballValues = { thisBallname, "0" };

                        // The first two balls start with a count of 7 and the other five with 0.
                        if (i == 1 || i == 2)
                        {
                            ballValues[1] = "7";
                        }

                        if (db.InsertIntoSpecific("ballsDataTest6", ballCols, ballValues) == 0)
                        {
                            statusString = "Cannot Enter dragonballname";
                        }
                    }

                }


                // Key/value layout: each row names a field and stores its value in valueReal or
                // valueText.
                string[] col2 = new string[4] { "kp", "fieldName", "valueReal", "valueText" };
                string[] colType2 = new string[4] { "integer primary key autoincrement", "text", "real", "text" };

                if (db.CreateTable("ballsDataTest8", col2, colType2))
                {
                    string[] usernameCols = { "fieldName", "valueReal", "valueText" };
                    // Seeds username, health and experience; the powerLevel row is added later by
                    // getDataUser.
                    string[] usernameValues = { "'username'", "0.0", "'Goku'" };

                    if (db.InsertIntoSpecific("ballsDataTest8", usernameCols, usernameValues) == 0)
                    {
                        statusString = "Cannot Enter charData";
                    }



                    string[] healthCols = { "fieldName", "valueReal", "valueText" };
                    string[] healthValues = { "'health'", "1.0", "'NA'" };

                    if (db.InsertIntoSpecific("ballsDataTest8", healthCols, healthValues) == 0)
                    {
                        statusString = "Cannot Enter charData";
                    }

                    string[] experienceCols = { "fieldName", "valueReal", "valueText" };
                    string[] experienceValues = { "'experience'", "0.0", "'NA'" };

                    if (db.InsertIntoSpecific("ballsDataTest8", experienceCols, experienceValues) == 0)
                    {
                        statusString = "Cannot Enter charData";
                    }

                }


                string[] col3 = new string[4] { "kp", "enemyName", "winsCount", "challengesCount" };
                string[] colType3 = new string[4] { "integer primary key autoincrement", "text", "integer", "integer" };

                // One row per entry of enemyNames, with both counters starting at 0.
                if (db.CreateTable("enemyData2", col3, colType3))
                {

                    foreach(string enemyName in enemyNames)
                    {
                        string[] enemyCols = { "enemyName", "winsCount", "challengesCount" };
                        string[] enemyValues = { "'"+enemyName+"'", "0", "0" };

                        if (db.InsertIntoSpecific("enemyData2", enemyCols, enemyValues) == 0)
                        {
                            statusString = "Cannot Enter charData";
                        }

                    }


                }

                

                // If the object appeared only after at least one frame without it, the database is
                // read into persistGO. If it was already there on the first Update, persistGO's
                // current values are written to the database instead.
                if (justStarted)
                {
                    getDataUser();
                }
                else
                {
                    updateDataDBZ();
                }


                isLoaded = true;
            }else
            {
                justStarted = true;
            }
        }
    }

    
    /// <summary>
    /// Needs persistObjectZ to be set, which Update does before it calls here; dbCollected must
    /// hold at least seven entries.
    /// </summary>
    public void updateDataDBZ()
    {
        statusString = "Updateinggggggggggggggggg";

        persistGO pGO = persistObjectZ.GetComponent<persistGO>();

        for (int i = 1; i <= 7; i++)
        {
            
            string thisBallname = "'dbZL" + i.ToString() + "'";

            string[] collName = new string[1] {"ballCount"};
            // Slot i-1 maps to row i, so dbCollected[0] is stored on the row whose ballName is
            // 'dbZL1'.
            string[] valuesName = new string[1] { pGO.dbCollected[i-1].ToString()};
            string[] colC = new string[] { "ballName" };
            string[] valC = new string[] { thisBallname };



            if (db.UpdateTable("ballsDataTest6", collName, valuesName, colC, valC) == 0)
            {
                statusString = "Cannot Update";
            }
            statusString = "Done Updating";



        }



        string[] collName2 = new string[] { "valueReal" };
        // InvariantCulture writes a '.' decimal point on any device locale, which matches the
        // float.Parse calls in getDataUser.
        string[] valuesName2 = new string[1] { pGO.hpPlayer.ToString(CultureInfo.InvariantCulture) };
        string[] colC2 = new string[] { "fieldName" };
        string[] valC2 = new string[] { "'health'" };


        if (db.UpdateTable("ballsDataTest8", collName2, valuesName2, colC2, valC2) == 0)
        {
            statusString = "Cannot Update ballsDataTest8";
        }

        string[] collName3 = new string[] { "valueReal" };
        string[] valuesName3 = new string[1] { pGO.expPlayer.ToString(CultureInfo.InvariantCulture) };
        string[] colC3 = new string[] { "fieldName" };
        string[] valC3 = new string[] { "'experience'" };


        if (db.UpdateTable("ballsDataTest8", collName3, valuesName3, colC3, valC3) == 0)
        {
            statusString = "Cannot Update ballsDataTest8";
        }

        string[] collName4 = new string[] { "valueReal" };
        string[] valuesName4 = new string[1] { pGO.powerLevel.ToString(CultureInfo.InvariantCulture) };
        string[] colC4 = new string[] { "fieldName" };
        string[] valC4 = new string[] { "'powerLevel'" };


        // Updates the powerLevel row that getDataUser inserts when it is absent.
        if (db.UpdateTable("ballsDataTest8", collName4, valuesName4, colC4, valC4) == 0)
        {
            statusString = "Cannot Update ballsDataTest8 powerlevel";
        }



        foreach(string enemyName in enemyNames){
            string quotedName = "'" + enemyName + "'";
       
            string[] collName5 = new string[] { "winsCount", "challengesCount" };
            // Both counters for one enemy are written in a single UpdateTable call, matched by the
            // quoted enemy name.
            string[] valuesName5 = new string[2] { pGO.winsCount[enemyName].ToString(), pGO.challengesCount[enemyName].ToString() };
            string[] colC5 = new string[] { "enemyName" };
            string[] valC5 = new string[] { quotedName };


            if (db.UpdateTable("enemyData2", collName5, valuesName5, colC5, valC5) == 0)
            {
                statusString = "Cannot Update enemyData2";
                // This is the only failure message in the method that is pushed to the on-screen
                // alert text.
                alertGO.GetComponent<Text>().text = statusString;
            }


        }

    }

    /// <summary>
    /// Needs persistObjectZ to be set. Each query assigns the value from its last returned row;
    /// when no row comes back, the persistGO field keeps its earlier value.
    /// </summary>
    public void getDataUser()
    {
        persistGO pGO = persistObjectZ.GetComponent<persistGO>();

        statusString = "Getting Data";
        
        
        statusString = string.Empty;

        for (int i = 1; i <= 7; i++)
        {

            string thisBallname = "'dbZL" + i.ToString() + "'";

            System.Collections.ArrayList ballRows = db.SingleSelectWhere("ballsDataTest6", "ballCount", "ballName", "=", thisBallname);

            foreach (string[] row in ballRows)
            {
                // row[0] is the single column named in the select, returned as text, so it is
                // parsed back to int.
                pGO.dbCollected[i - 1] = int.Parse(row[0]);
            }


            statusString += ";  "+ thisBallname + ": " + pGO.dbCollected[i - 1].ToString();
        }

        System.Collections.ArrayList usernameRows = db.SingleSelectWhere("ballsDataTest8", "valueText", "fieldName", "=", "'username'");

        statusString = string.Empty;
        foreach (string[] row in usernameRows)
        {
            statusString += ": he"+ row[0];
            pGO.username = row[0];
        }

        statusString += ";?? " + pGO.username;


        System.Collections.ArrayList healthRows = db.SingleSelectWhere("ballsDataTest8", "valueReal", "fieldName", "=", "'health'");

        foreach (string[] row in healthRows)
        {
            // Invariant parsing matches the invariant formatting used when these values are saved.
            pGO.hpPlayer = float.Parse(row[0], CultureInfo.InvariantCulture);
        }



        System.Collections.ArrayList experienceRows = db.SingleSelectWhere("ballsDataTest8", "valueReal", "fieldName", "=", "'experience'");

        foreach (string[] row in experienceRows)
        {
            pGO.expPlayer = float.Parse(row[0], CultureInfo.InvariantCulture);
        }


        System.Collections.ArrayList powerLevelRows = db.SingleSelectWhere("ballsDataTest8", "valueReal", "fieldName", "=", "'powerLevel'");

        foreach (string[] row in powerLevelRows)
        {
            
            pGO.powerLevel = float.Parse(row[0], CultureInfo.InvariantCulture);
            
        }

        // When powerLevel still equals -999 after the read, a row with value 500 is inserted. On
        // success persistGO gets 500; if the insert fails it gets -101.
        if (pGO.powerLevel == -999)
        {

            string[] powerLevelCols = { "fieldName", "valueReal", "valueText" };
            string[] powerLevelValues = { "'powerLevel'", "500", "'NA'" };

            if (db.InsertIntoSpecific("ballsDataTest8", powerLevelCols, powerLevelValues) == 0)
            {
                statusString = "Cannot Enter charData";
                pGO.powerLevel = -101;
            }
            else
            {
                pGO.powerLevel = 500;
            }

        }



        // The username panel is shown at full scale when the stored name equals either of the two
        // listed values, and scaled to zero otherwise.
        if (pGO.username == "Goku" || pGO.username == "alex rivera")
        {
            GameObject.Find("usernamePanel").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            GameObject.Find("usernamePanel").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f) * 0;
        }



        // Wins and challenges are read in two separate passes, with one query per enemy in each
        // pass.
        foreach (string enemyName in enemyNames)
        {
            statusString += enemyName;
            string quotedName = "'" + enemyName + "'";
            System.Collections.ArrayList winsRows = db.SingleSelectWhere("enemyData2", "winsCount", "enemyName", "=", quotedName);
            foreach (string[] row in winsRows)
            {

                
                pGO.winsCount[enemyName] = int.Parse(row[0]);
                

            }

        }

        foreach (string enemyName in enemyNames)
        {
            string quotedName = "'" + enemyName + "'";
            System.Collections.ArrayList challengesRows = db.SingleSelectWhere("enemyData2", "challengesCount", "enemyName", "=", quotedName);
            foreach (string[] row in challengesRows)
            {

                pGO.challengesCount[enemyName] = int.Parse(row[0]);


            }

        }


    }


    /// <summary>
    /// Reads the typed name from usernameIOtext and doubles each single quote so the name stays one
    /// SQL string literal; for example, O'Neil becomes 'O''Neil'.
    /// </summary>
    public void updateUserName()
    {
        string[] collName = new string[1] { "valueText" };
        string[] valuesName = new string[1] { "'" + GameObject.Find("usernameIOtext").GetComponent<Text>().text.Replace("'", "''") + "'" };
        string[] colC = new string[] { "fieldName" };
        string[] valC = new string[] { "'username'" };


        if (db.UpdateTable("ballsDataTest8", collName, valuesName, colC, valC) == 0)
        {
            statusString = "Cannot Update ballsDataTest8";
        }

        // Reloading sets persistGO.username from the stored row and sets the panel's scale; the
        // next line then hides the panel whatever the name is.
        getDataUser();
        GameObject.Find("usernamePanel").transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

    }


    /// <summary>
    /// Works on the row of tableName whose ballName equals myinfo. It renames that row to myinfo +
    /// "123", sets myname, and sets ballCount to score + 1; for example, myinfo "abc" with score 4
    /// gives 'abc123' and 5.
    /// </summary>
    public void update2()
    {
        string[] Cname = { "ballName", "myname", "ballCount" };
        string[] Vname = { "'" + myinfo + "123'", "'XCDX'", (score+1).ToString()};
        string[] colC = { "ballName" };
        string[] valC = { "'" + myinfo + "'" };


        if (db.UpdateTable(this.tableName, Cname, Vname, colC, valC) == 0)
        {
            statusString = "Cannot Update";
        }
    }

    /// <summary>
    /// Values pass through unchanged, so callers must quote text values themselves.
    /// </summary>
    public void adduserdata(string[] inscol, string[] inscolvalue)
    {
        db.InsertIntoSpecific(this.tableName, inscol, inscolvalue);
    }

    /// <summary>
    /// Reads every row of userdata and appends each field to statusString after a "|||" separator.
    /// </summary>
    public void getDataUserAll()
    {
        statusString = "got it";
        IDataReader tReader = db.BasicQuery("SELECT * FROM userdata;");
        string[] sFirstLine = new string[tReader.FieldCount];
        System.Collections.ArrayList rows = new System.Collections.ArrayList();

        statusString = "got it2222222222222222";
        while (tReader.Read())
        {
            for (int i = 0; i < tReader.FieldCount; i++)
            {
                sFirstLine[i] = tReader.GetString(i);
                statusString += "|||" + sFirstLine[i];
            }
            rows.Add(sFirstLine);

        }
        OnGUI();
    }

    private void chk()
    {
        IDataReader tReader = db.BasicQuery("SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'users';");

    }

    /// <summary>
    /// "if exists" means no error is raised when the table is absent.
    /// </summary>
    public void deleteTable()
    {
        db.BasicQuery("drop table if exists characterTable");
    }
    public void deleteTable2()
    {
        db.BasicQuery("drop table if exists userdata");
    }

    /// <summary>
    /// Selects all columns of the characterTable rows whose charactername is 'Dragon'.
    /// </summary>
    public void getData()
    {
        statusString = "Getting Data";
        System.Collections.ArrayList rows = db.SingleSelectWhere("characterTable", "*", "charactername", "=", "'Dragon'");

        OnGUI();
    }

    public void getData2()
    {
        statusString = "Getting Data";
        System.Collections.ArrayList rows = db.SingleSelectWhere("characterTable", "*", "charactername", "=", "'MOUSE'");
    


        OnGUI();
    }

    public void getData3()
    {
        statusString = "Getting Data";
        System.Collections.ArrayList rows = db.SingleSelectWhere("characterTable", "*", "charactername", "=", "'CAT'");
  

        OnGUI();
    }


    /// <summary>
    /// Seven parallel column names and types; kp autoincrements, so the addData methods supply only
    /// the other six.
    /// </summary>
    public void createTable()
    {
        string[] col = new string[7] { "kp", "characterid", "charactername", "prefabname", "locked", "strength","count" };
        string[] colType = new string[7] { "integer primary key autoincrement", "text", "text", "text", "integer", "real","real" };
        if (!db.CreateTable("characterTable", col, colType))
            Debug.Log("Error creating table");
    }

    /// <summary>
    /// Text columns get quoted literals, while locked, strength and count get bare numbers.
    /// </summary>
    public void addData()
    {
		string[] cols = {"characterid","charactername","prefabname","locked","strength","count"};
		string[] values = { "'axBBcx1-15A-859'","'Dragon'", "'DragonUpdateModel'", "0", "1.23", "99" };

        db.InsertIntoSpecific("characterTable", cols, values);
    }

    public void addData2()
    {
		string[] cols = {"characterid","charactername","prefabname","locked","strength","count"};
		string[] values = { "'axBBcx1-15A-859'","'MOUSE'", "'MOUSEMODEL'", "444", "333","747" };

        db.InsertIntoSpecific("characterTable", cols, values);
    }

    public void addData3()
    {
		string[] cols = {"characterid","charactername","prefabname","locked","strength","count"};
		string[] values = { "'pppppp'","'CAT'", "'CAT_MODEL'", "1", "0.007","888" };

        db.InsertIntoSpecific("characterTable", cols, values);
    }


    /// <summary>
    /// Opens a different database file from the one Start opens.
    /// </summary>
    public void openDB()
    {
        db.OpenDB("HarryPorter.db");
    }

    public void closeDB()
    {
        db.CloseDB();
    }
}
