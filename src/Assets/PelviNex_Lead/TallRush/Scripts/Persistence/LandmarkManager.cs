using System;
using UnityEngine;
using Ese.Persistence;

public class LandmarkManager : MonoBehaviour
{
    // 들어가기전에 KeyValues를 만들어서 넣어줘여함.
    
    /* 게임마다 충분히 바꿀수있는 부분
     * Set the keyvalues here in the Editor or lazily I guess it works when it is set instead..    
     */
    
    // No need to change much beyond this point

    #region Singleton
    private static LandmarkManager instance;

    public static LandmarkManager Instance
    {
        get
        {
            if (instance == null)
            {
#if UNITY_4
				instance = GameObject.FindObjectOfType(typeof(LandmarkManager)) as LandmarkManager;
#else
                instance = FindObjectOfType(typeof(LandmarkManager)) as LandmarkManager;
#endif
                if (!instance)
                {
                    GameObject go = new GameObject(LandmarkManagerName);

                    instance = go.AddComponent<LandmarkManager>();
                    Debug.LogWarning(LandMarkManagerNotFound, go);
                }
            }

            return instance;
        }
    }
    #endregion
    private bool toggleDebug = false;
    void DebugLog(object text, UnityEngine.Object context = null)
    {
        if (toggleDebug)
        {
            if (context != null)
            {
                Debug.Log(text, context);
            }
            else
            {
                Debug.Log(text);
            }
        }
    }

    #region Initialisation methods
    private const string LandmarkManagerName = "LandmarkManager";
    private const string LandMarkManagerNotFound = "Could not find LandmarkManager, creating";

    // Save file path
    public string SaveFilePath = "savegame.esed";

    // Values for slots
    public KeyValueBundle[] KeyValues;

    #endregion
    #region Unity implementation
    public void Start()
    {
        DebugLog("LandmarkManager starting");
        Instance.Load(SaveFilePath);
    }

    #endregion


    #region Implementation

    // It will return true if there was value and It was changed correctly.
    // return false if there it could not find landmark
    public bool ChangeValue(Landmark landmark)
    {
        KeyValueBundle target = Array.Find(KeyValues, element => element.Key.Equals(landmark.Name));

        if (target != null)
        {
            DebugLog("Changing landmark " + landmark.Name + " to be value " + landmark.Value);
            target.Value = landmark.Value;
            return true;
        }

        return false;
    }
    // Check the landmark. if the real_Value == landmark Value then it returns T
    public bool CheckValue(Landmark landmark)
    {
        KeyValueBundle target = Array.Find(KeyValues, element => element.Key.Equals(landmark.Name));

        if (target != null)
        {
            return target.Value == landmark.Value;
        }

        return false;
    }

    // Call the callback, when the data is loaded from the file to update the new value.
    private void Load(string filePath)
    {
        DebugLog("LandmarkManager calling Load at filepath: " + filePath);
        StartCoroutine(Persistence.Load(this, LoadCallback, filePath));
    }
    // Save the KeyValues to the file, so the next Start loads them.
    public void Save()
    {
        DebugLog("LandmarkManager calling Save at filepath: " + SaveFilePath);
        Persistence.Save(new SaveData(KeyValues), SaveFilePath);
    }
    // It compares the loaded abstractsave file and my own
    // if it has same KeyValues and the length is same with it was created, then it
    // assignes the value it loaded.
    private void LoadCallback(AbstractSaveData myAbstractSave)
    {
        if(myAbstractSave.KeyValues.Length == KeyValues.Length || KeyValues.Length == 0)
        {
            DebugLog("LandmarkManager loaded " + myAbstractSave.KeyValues.Length +" key values.");
            KeyValues = myAbstractSave.KeyValues;
        }
        else
        {
            Debug.LogError("Could not load the game because the save file contained " + myAbstractSave.KeyValues.Length + " values while we have stored " + KeyValues.Length + " values");
        }
    }

    #endregion
}
