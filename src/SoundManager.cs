using UnityEngine;

/// <summary>
/// One sound channel (BGM, SE, SE2 or jingles). Nothing is heard here: it keeps what the callers set
/// and prints what plays.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public float volume = 1.0f;
    public float masterVolume = 1.0f;
    public bool isLoop;
    public string playingName;

    // SE play at the player's saved SE volume.
    public void playSE(string _name)
    {
        print(name + " playSE " + _name + " volume " + (volume * GameObject.Find("GameManager").GetComponent<RockManager>().MasterSEvolume).ToString());
    }

    public void playBGM(string _name)
    {
        playingName = _name;
        print(name + " playBGM " + _name + " volume " + (volume * masterVolume).ToString());
    }

    public void Stop()
    {
        playingName = null;
    }

    public void setLoop(bool _isLoop)
    {
        isLoop = _isLoop;
    }

    public void setVolume(float _volume)
    {
        volume = _volume;
    }

    public void changeVolume(float _volume)
    {
        masterVolume = _volume;
    }

    // Applies the player's saved BGM volume.
    public void changeMasterBGMvolume()
    {
        changeVolume(GameObject.Find("GameManager").GetComponent<RockManager>().MasterBGMvolume);
    }
}
