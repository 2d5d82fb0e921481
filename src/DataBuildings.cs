/*
 * A scene component that exposes its most recent instance through the static field. It copies
 * seven building levels from a server reply, whatever the command or error code.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class DataBuildings : MonoBehaviour {
    public static DataBuildings instance;
    public int hospitalLevel;
    public int parkingLevel;
    public int foodLevel;
    public int schoolLevel;
    public int stadiumLevel;
    public int shopLevel;
    public int trainingRoomLevel;

	void Awake () {
        instance = this;
	} 

    public void HandeServerExtention(string cmd, int err, ISFSObject data)
    {
        hospitalLevel = data.GetInt("hospitallevel");
        parkingLevel =  data.GetInt("parkinglevel");
        foodLevel = data.GetInt("foodlevel");
        schoolLevel =  data.GetInt("schoollevel");
        stadiumLevel =  data.GetInt("stadiumlevel");
        shopLevel =  data.GetInt("shoplevel");
        trainingRoomLevel = data.GetInt("traininglevel");
    }
}
