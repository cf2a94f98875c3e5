/*
 * Serializable best-score record holding one ScoreAmount per mode, where AddScore keeps the
 * highest amount.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData 
{
    public List<ScoreAmount> scores;

    public PlayerData()
    {
        scores = new List<ScoreAmount>();
    }

    public void AddScore(int index, float amount)
    {
        if (scores.Count > index)
        {
            // Only a higher amount replaces the best: stored 512 with a new 256 keeps 512.
            if (scores[index].amount < amount)
            {
                scores[index].amount = amount;
            }
        }
        else
        {
            ScoreAmount newScore = new ScoreAmount();
            newScore.index = index;
            newScore.amount = amount;
            // Modes not yet recorded before this one get an empty entry, so each sits at its index.
            while (scores.Count < index)
            {
                scores.Add(new ScoreAmount { index = scores.Count });
            }
            scores.Insert(index, newScore);  
        }
    }
}

[Serializable]

public class ScoreAmount
{
    public int index;
    public float amount;
}
