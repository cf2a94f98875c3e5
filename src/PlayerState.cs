/*
 * Keeps one PlayerData for the session: the first Instance access creates the component, loads the
 * record under key playerData2048 through GameSerializer, and falls back to an empty one; AddScore
 * then saves the whole record each time.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour
{
    private static PlayerState instance;   
    private PlayerState() { }

    public static PlayerState Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("PlayerState");
                // AddComponent runs Awake at once, which already stores this object in instance.
                instance = go.AddComponent<PlayerState>();
                instance.LoadData();
                if (instance.data == null)
                {
                    instance.data = new PlayerData();

                }
            }

            return instance;
        }
    }

    

    public PlayerData data;

    public void Awake()
    {
        // A second PlayerState loses only its component, not its GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if
            (instance != this) Destroy(this);
       
    }

    public void LoadData()
    {
        data = ValriTec.GameSerializer.Instance.GetElement<PlayerData>("playerData2048");
    }

    public void SaveData()
    {
        ValriTec.GameSerializer.Instance.SaveElement<PlayerData>(data, "playerData2048");
    }

    public void AddScore(int scoreIndex, float amount)
    {
        data.AddScore(scoreIndex, amount);
        SaveData();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
