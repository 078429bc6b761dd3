/*
 * Tracks which of five episodes are unlocked: getEps reads saved records into engine.Instance.epsD
 * flags, callEpisode starts a store purchase, and enableEpisode saves a bought episode and
 * refreshes the main menu if present.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class eps : MonoBehaviour {
    public epsdata epsI;
    private MyIAPManager myIAp;
    /// <summary>
    /// Working copy of the five records; enableEpisode fills its empty slots from epsI before
    /// saving.
    /// </summary>
    string[] epsD = new string[5];
	// Use this for initialization
	void Start () {
        myIAp = new MyIAPManager();
    }

    public void getEps()
    {
        epsI = saveLoad.Loadepsdata();
        // Off Android, all five episode flags are set to 1.
        if (Application.platform != RuntimePlatform.Android)
        {
            for (int i = 0; i < 5; i++)
            {
                engine.Instance.epsD[i] = 1;
            }
        }

        if (epsI == null)
        {
            Debug.Log("empty eps");
        }
        else {
            for (int i = 0; i < epsI.epsD.Length;i++)
            {
                if(epsI.epsD[i] != null)
                    if(epsI.epsD[i].Substring(1, epsI.epsD[i].Length-1) == SystemInfo.deviceUniqueIdentifier)
                    {
                        engine.Instance.epsD[i] = 1;
                    }
            }           
        }
    }

    public void callEpisode(int epNum)
    {
        Debug.Log("call purchase"+epNum);
        string episodeString = "com.talrinix.game.free.odysseus1.episode"+epNum.ToString();
        myIAp.OnPurchaseClicked(episodeString);       
    }

    //call from iappurchasemanager to enable episodes
    public void enableEpisode(int epNum)
    {
        if (epsI == null)
        {
            epsI = new epsdata();
        }
        if (epsI.epsD != null && epsI.epsD != epsD)
        {
            for (int i = 0; i < epsD.Length && i < epsI.epsD.Length; i++)
            {
                if (epsD[i] == null)
                    epsD[i] = epsI.epsD[i];
            }
        }
        // Writes the record in the form getEps checks: episode number followed by device
        // identifier; epNum outside 0–4 throws.
        epsD[epNum] = epNum.ToString() + SystemInfo.deviceUniqueIdentifier;
        epsI.epsD = epsD;
        saveLoad.Saveepsdata(epsI);
        engine.Instance.epsD[epNum] = 1;
        if (GameObject.Find("scene_mainmenu")!=null)
        {
            GameObject.Find("scene_mainmenu").GetComponent<mainmenu>().refreshEps();
        }
    }

    public string getEpisodePrice(int epNum)
    {
        return myIAp.getPrice(epNum);
    }
}
[System.Serializable]
public class epsdata
{
    public string[] epsD = new string[5];
}
