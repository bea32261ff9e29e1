/*
 * On start, parses the inspector's leaderboard JSON string into mainClass with JsonUtility. The
 * field names must match the JSON keys exactly, from ErrorCode down to Result, which holds the
 * ObjFrm player rows and the clm column names.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class esi : MonoBehaviour
{
    public string input;
    public mainClass _mainClass;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(input);

        _mainClass = _mainClass.loadFromString(input);
    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Serializable]
    public class mainClass
    {
        public int ErrorCode;
        public bool HasError;
        public string ErrorMessage;
        public row Result;

        /// <summary>
        /// Builds and returns a new object from the JSON, whatever instance it is called on. Keys
        /// missing from the input leave their fields at default values; for example, an absent rank
        /// reads as 0.
        /// </summary>
        public mainClass loadFromString(string json)
        {
            return JsonUtility.FromJson<mainClass>(json);
        }

        [System.Serializable]
        public class row
        {
            public form[] ObjFrm;
            public Clm clm;
        }

        [System.Serializable]
        public class form
        {
            public int playerID;
            public int played;
            public int field1;
            public int rank;
            public string playerName;
        }
        [System.Serializable]
        public class Clm
        {
            public string[] columnNames;
        }

    }
}
