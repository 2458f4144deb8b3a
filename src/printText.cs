/*
 * Types a randomly chosen message into a Text one character at a time while its voice clip plays,
 * then tells Lua the text is done. Messages come from addPrintData, and showAll starts a run.
 * printTextFinish speeds up the rest. Enabling or disabling the object clears the text and stops
 * the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class printText : SingletonMono<printText>
{
    Text text;
    SoundInfo soundInfo;
    bool printFinish;
    protected override void Awake()
    {
        base.Awake();
        text = GetComponent<Text>();
    }

    List<printdata> printdatas = new List<printdata>();
    private void OnEnable()
    {
        hide();
    }
    public void hide()
    {
        // The sound is only stopped when an earlier run has started one.
        if (soundInfo!=null&&soundInfo.mAudioSource!=null)
        {
            soundInfo.mAudioSource.Stop();
        }
        StopAllCoroutines();
        text.text = string.Empty;
    }

    public void showAll()
    {
        StopAllCoroutines();
        var p = getRandom();
        StartCoroutine(showTexts(p.message,p.audioName));
    }

    public void addPrintData(string audioName, string message)
    {
        printdatas.Add(new printdata() { audioName = audioName, message = message});
    }

    /// <summary>
    /// Needs at least one entry from addPrintData; with none, Random.Range(0, 0) gives 0 and the
    /// list lookup throws.
    /// </summary>
    public printdata getRandom()
    {
        int index = UnityEngine.Random.Range(0, printdatas.Count);
        return printdatas[index];
    }
    IEnumerator showTexts(string message,string audioName)
    {
        char[] chars = message.ToCharArray();
        string context = string.Empty;
        int index = 0;
        soundInfo = SoundManager.Instance.PlaySound(audioName);
        // Reset on each run, so a skip from the previous run does not carry over.
        this.printFinish = false;
        while (index < chars.Length)
        {
            context += chars[index];
            text.text = context;
            index++;
            // Takes 0.1 seconds per character, so 20 characters take about 2 seconds; after
            // printTextFinish, the zero delay shows one character per frame.
            yield return new WaitForSeconds(printFinish == false ? 0.1f : 0f);
        }
        // The Lua call comes 0.2 seconds after the last character appears.
        yield return new WaitForSeconds(0.2f);
        LuaManager.Instance.CallFunction("GameLoseModule.EnableTip_text");
        yield break;
    }

    public void printTextFinish()
    {
        this.printFinish = true;
    }

    // Update is called once per frame
    public void Update()
    {
        
    }

    private void OnDisable()
    {
        hide();
    }
}

public class printdata
{
    public string audioName;
    public string message;
}
