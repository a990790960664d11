using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : HostTest
{
    void Play(string key, int zone = 0)
    {
        DataBase db = DataBase.GetInstance;
        PlayerPrefs.SetInt(key + "_Unlock", 1);
        db.curMap = (DataBase.MAPLIST)(key[0] - '0');
        db.curStage = key;
        db.curStageData = db.mapData[key];
        db.bigMapZoneNum = zone;
        SceneManager.LoadScene("Game");
        Wait(2.5f);
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void Dump()
    {
        Play("1001");
        System.IO.File.WriteAllText("/tmp/gtry/look.txt", Cmd("look"));
    }
}
