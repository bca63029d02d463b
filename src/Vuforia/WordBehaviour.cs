using UnityEngine;

namespace Vuforia
{ 
    /// <summary>
    /// Empty subclass; all behaviour comes from WordAbstractBehaviour.
    /// </summary>
    public class WordBehaviour : WordAbstractBehaviour 
    {
    } // class WordBehaviour
} // namespace Vuforia
