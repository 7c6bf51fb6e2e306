/*
 * Scores one bowling frame by keeping, in ScoreIndex, positions in the owning PlayerCard's Sets
 * list of rolls rather than pin counts. AddScoreSet records a roll's position and classifies the
 * frame. Outside the last frame, a strike or spare also gets the positions of its bonus rolls
 * still to come. UpdateFrame sums whichever recorded positions already exist in Sets on top of
 * PrevScore, so the total grows as bonus rolls arrive.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class Frame
{
    public int Score;
    public int PrevScore;
    public List<int> ScoreIndex;
    public List<SpriteText> CardFrame;
    public List<SpriteText> PersonalCardFrame;
    public PlayerCard PlayerCardObj;
    public bool LastFrame;
    public string FrameState;
    public string FrameAward;
    
    public Frame(PlayerCard pc)
    {
        FrameState = string.Empty;
        FrameAward = string.Empty;
        PlayerCardObj = pc;
        ScoreIndex = new List<int>();
        CardFrame = new List<SpriteText>();
    }
    
    public virtual string AddScoreSet(int iset)
    {
        ScoreIndex.Add(iset);
        return returnFrameState(iset);
    }
    
    public virtual int GetScoreSet(int i)
    {
        return PlayerCardObj.Sets[ScoreIndex[i]];
    }
    
    public virtual void UpdateFrame()
    {
        // Starting from PrevScore, which PlayerCard chains from the previous frame, makes Score a
        // running total. Positions past the end of Sets are bonus rolls not yet thrown and are
        // skipped: a spare 7,3 at positions 0 and 1 with bonus position 2 scores 10 until a 5 is
        // rolled, then 15.
        Score = PrevScore;
        var ci = 0;
        var si = 0;
        for (var i = 0; i < ScoreIndex.Count; ++i)
        {
            ci = ScoreIndex[i];
            if (ci < PlayerCardObj.Sets.Count)
            {
                si = PlayerCardObj.Sets[ci];
                Score += si;
            }
        }
    }

    public virtual string returnFrameState(int cset)
    {
        UpdateFrame();
        var i = ScoreIndex[0];
        var i2 = 0;
        FrameState = "Continue";
        // In the last frame, rolls stay in ScoreIndex as played with no bonus positions added.
        // Only a first-roll strike or a real spare sets FrameAward here.
        if (LastFrame)
        {
            if (ScoreIndex.Count == 1)
            {
                if (PlayerCardObj.Sets[cset] == 10)
                {
                    FrameState = "Strike";
                    FrameAward = FrameState;
                }
            }
            else if (ScoreIndex.Count == 2)
            {
                i2 = ScoreIndex[1];
                if (PlayerCardObj.Sets[i] + PlayerCardObj.Sets[i2] == 10 && GetScoreSet(0) != 10)
                {
                    FrameState = "Spare";
                    FrameAward = "Spare";
                }
                else if (PlayerCardObj.Sets[cset] == 10)
                    FrameState = "Strike";
            }
            else if (ScoreIndex.Count == 3 && PlayerCardObj.Sets[cset] == 10)
                FrameState = "Strike";
        }
        else if (ScoreIndex.Count == 2)
        {
            if (PlayerCardObj.Sets[ScoreIndex[1]] != 0)
                i2 = PlayerCardObj.Sets[ScoreIndex[1]];
            if (PlayerCardObj.Sets[i] + i2 == 10)
            {
                FrameState = "Spare";
                ScoreIndex.Add(cset + 1);
            }
            else
                FrameState = "FrameOver";
        }
        else if (ScoreIndex.Count == 1 && PlayerCardObj.Sets[i] == 10)
        {
            FrameState = "Strike";
            ScoreIndex.Add(cset + 1);
            ScoreIndex.Add(cset + 2);
        }
        if (!LastFrame && FrameAward == string.Empty)
            if (FrameState == "Strike" || FrameState == "Spare")
                FrameAward = FrameState;
        return FrameState;
    }
}
