/*
 * Runs a random skin draw with a slowing highlight animation over SkipData entries. Entries are
 * registered after BeforAddeLuckyObject clears the pool. StartLucky picks the winner up front;
 * playLucky then flashes the candidates with shrinking delays and lands on that winner. EndLucky
 * charges gold and reports the winner's id to Lua. The runing flag blocks a second draw while one
 * is animating.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FishSkipLuckyDraw : SingletonMono<FishSkipLuckyDraw>,LuckyDraw
{
    public void AddLuckyObjectData(ILuckObject luckObject)
    {
        // Adding the same object twice keeps one copy.
        if (!luckObjects.Contains(luckObject) )
        {
            luckObjects.Add(luckObject);
        }
    }

    public void AfterAddLuckyObject()
    {
    }

    public void BeforAddeLuckyObject()
    {
        luckObjects.Clear();
    }

    public ILuckObject EndLucky()
    {
        // Cleared even when nothing was drawn, so StartLucky can run again.
        runing = false;
        if (luckObject != null)
        {
            // The gold charge and the Lua calls only happen when a winner exists.
            goldManager.Instance.useGold(1000);
            LuaManager.Instance.CallFunction("SkinModule.EndLucky", luckObject != null ? ((luckObject as SkipData).id):0);
            LuaManager.Instance.CallFunction("SkinModule.nor_imageClick", (luckObject as SkipData).id);
        }
        
        return luckObject;
    }

    /// <summary>
    /// Rebuilds canLucky, which playLucky then cycles through. With enableADS, video-only entries
    /// are also eligible; otherwise they are skipped. Returns null when nothing can be drawn.
    /// </summary>
    public ILuckObject GetRandomLuckyObject(bool enableADS=false)
    {
        canLucky.Clear();
        foreach (SkipData item in luckObjects)
        {
            if (enableADS)
            {
                if (item.canDraw())
                {
                    canLucky.Add(item);
                }
            }
            else
            {
                if (item.canDraw() && !item.videoAcquisition)
                {
                    canLucky.Add(item);
                }
            }
        }
        if (canLucky.Count>0)
        {
            int index = UnityEngine. Random.Range(0, canLucky.Count);
            return canLucky[index];
        }
        else
        {
            return null;
        }

    }
    bool runing;
    public void StartLucky(bool enableADS=false)
    {
        if (runing)
        {
            return;
        }
        luckObject = GetRandomLuckyObject( enableADS);
        coldDown = 0.6f;
        if (luckObject != null)
        {
            StartCoroutine(playLucky());
        }
        else
        {
            // With no eligible entry, EndLucky only resets the flag and returns null, charging
            // nothing.
            this.EndLucky();
        }
    }

    

    List<ILuckObject> luckObjects = new List<ILuckObject>();
    List<ILuckObject> canLucky = new List<ILuckObject>();

    ILuckObject luckObject;

    float coldDown = 0;
    IEnumerator playLucky(bool enableADS=false)
    {
        this.runing = true;
        var index = 0;
        int canLuckyCount = this.canLucky.Count;
        // A single candidate is selected at once, with no animation.
        if (canLuckyCount ==1)
        {
            setNotState();
            (luckObject as SkipData).changeState(EFishSkipState.lucky.ToString());
            EndLucky();
            yield break;
        }
        while (canLuckyCount > 0)
        {
            // Delays run 0.6, 0.56, down to 0.12 across 13 highlight steps; the next delay, 0.08,
            // falls under 0.1 and ends the loop on the winner.
            yield return new WaitForSeconds(coldDown);
            setNotState();

            if (coldDown < 0.1f)
            {
                // The final highlight goes to the object chosen in StartLucky, not to the one the
                // flashing last reached.
                setNotState();
                (luckObject as SkipData).changeState(EFishSkipState.lucky.ToString());
                EndLucky();
                yield break;
            }
            else
            {
                coldDown -= 0.04f;
            }
            try
            {
                // The index wraps modulo the candidate count, so the highlight cycles through the
                // candidates in list order.
                var show = canLucky[(index % canLuckyCount)] as SkipData;
                show.changeState(EFishSkipState.lucky.ToString());
            }
            catch (Exception)
            {
            }
            index++;
        }
    }
    private void setNotState()
    {
        if (this.canLucky.Count > 0)
        {
            foreach (SkipData item in canLucky)
            {
                item.changeState(EFishSkipState.@not.ToString());
            }
        }
    }


    private void OnDisable()
    {
        // Stopping mid-draw skips EndLucky, so an interrupted draw charges no gold.
        StopAllCoroutines();
        runing = false;
    }
}
