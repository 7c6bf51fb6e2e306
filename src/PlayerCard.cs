/*
 * Holds one player's game: a flat Sets list of every roll, ten Frame objects that point into it,
 * and streak counters. SetScore appends a roll, hands its position to the current frame to
 * classify, updates the streaks and recomputes every frame total. IncFrame then advances the frame
 * or, on the tenth, reports whether the player's rolls are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class PlayerCard
{
    public Frame[] FrameData;
    public string PlayerName;
    public int PlayerPos;
    public int CurrentFrame;
    /// <summary>
    /// Position in Sets of the next roll across the whole game; BaseCurrentSet counts rolls within
    /// the current frame and is reset by IncFrame.
    /// </summary>
    public int CurrentSet;
    public int BaseCurrentSet;
    public int StrikeStreak;
    public int MissStreak;
    public int OpenFrameStreak;
    public int NonOpenFrameStreak;
    public GameObject FinalScoreCard;
    public bool PlayerGameOver;
    public int GoldenPins;
    public int PrevGoldenPins;
    public int TipNum;
    public int NumStrikes;
    public int NumSpares;
    public int ID;
    private Hashtable ExtraData;
    public List<int> Sets;
    
    public PlayerCard()
    {
        PlayerName = string.Empty;
        CurrentFrame = LevelController.StartFrame;
        FrameData = new Frame[10];
        ExtraData = new Hashtable();
        Sets = new List<int>();
        {
            for (var i = 0; i < 10; ++i)
            {
                FrameData[i] = new Frame(this);
                if (i == 9)
                    FrameData[i].LastFrame = true;
            }
        }
    }
    
    public virtual void UpdateAllFrames()
    {
        UpdateCurrentFrameScore();
        {
            // Runs in frame order so each frame takes its PrevScore from a frame already updated,
            // which keeps every Score a running total.
            for (var i = 0; i < 10; ++i)
            {
                if (i > 0)
                    FrameData[i].PrevScore = FrameData[i - 1].Score;
                FrameData[i].UpdateFrame();
            }
        }
    }
    
    public virtual int GetCurrentScore()
    {
        UpdateAllFrames();
        return FrameData[CurrentFrame].Score;
    }
    
    public virtual void UpdateCurrentFrameScore()
    {
        if (CurrentFrame == 0)
            return;
        FrameData[CurrentFrame].PrevScore = FrameData[CurrentFrame - 1].Score;
    }
    
    public virtual string SetScore(int iscore)
    {
        Sets.Add(iscore);
        // The roll is appended first because the frame reads Sets at this position at once; this
        // relies on CurrentSet matching the new roll's index.
        var frameState = FrameData[CurrentFrame].AddScoreSet(CurrentSet);
        CurrentSet++;
        BaseCurrentSet++;
        if (frameState != "Continue")
        {
            if (frameState == "FrameOver")
                OpenFrameStreak++;
            else
                OpenFrameStreak = 0;
            if (frameState == "Strike" || frameState == "Spare")
                NonOpenFrameStreak++;
            else
                NonOpenFrameStreak = 0;
        }
        // A strike streak survives Continue rolls and is broken by any finished frame that is not
        // a strike.
        if (frameState == "Strike")
            StrikeStreak++;
        else if (frameState != "Continue")
            StrikeStreak = 0;
        if (iscore == 0)
            MissStreak++;
        else
            MissStreak = 0;
        UpdateAllFrames();
        return frameState;
    }
    
    public virtual bool IncFrame()
    {
        if (CurrentFrame < 9)
        {
            CurrentFrame++;
            BaseCurrentSet = 0;
            return true;
        }
        else if (FrameData[CurrentFrame].LastFrame && IsPlayerGameOver())
        {
            return true;
        }
        return false;
    }
    
    public virtual bool LastFrame()
    {
        return FrameData[CurrentFrame].LastFrame;
    }
    
    public virtual bool IsPlayerGameOver()
    {
        // In the tenth frame, a Strike or Spare award allows three rolls, otherwise two. For
        // example, 7,3 awards Spare so the game ends after the third roll, while 5,4 ends after
        // the second.
        if (FrameData[CurrentFrame].LastFrame)
        {
            if (FrameData[CurrentFrame].FrameAward == "Strike" || FrameData[CurrentFrame].FrameAward == "Spare")
            {
                if (BaseCurrentSet == 3)
                    PlayerGameOver = true;
            }
            else if (BaseCurrentSet == 2)
                PlayerGameOver = true;
            if (PlayerGameOver)
                Debug.Log("Player " + PlayerName + " game over.");
        }
        return PlayerGameOver;
    }
}
