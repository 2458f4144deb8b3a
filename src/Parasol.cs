/*
 * A ground that switches between its open and closed visuals every changleTime seconds while
 * enabled, and plays a sound during play when the ball is within 3 units on x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parasol : Ground
{

    public GameObject openGo;
    public GameObject closeGo;

    private bool closeOrOpen;
    public float changleTime = 3f;
    public void OnEnable()
    {
        StartCoroutine("IECloseOrOpenParasol");
    }


    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator IECloseOrOpenParasol()
    {
        while (true)
        {
            // The flag is flipped before the wait and shown after it, so the first change, to
            // open, appears one interval after enabling.
            closeOrOpen = !closeOrOpen;
            yield return new WaitForSeconds(changleTime);
            closeOrOpenParasol();
            if (SingletonMono<gameResult>.Instance.GameState == EGameState.Start || SingletonMono<gameResult>.Instance.GameState == EGameState.Playing)
            {
                if (SingletonMono<ball>.Instance)
                {
                    Vector3 pos = SingletonMono<ball>.Instance.transform.position;
                    if (Mathf.Abs(pos.x - transform.position.x) < 3f)
                    {
                        SoundManager.Instance.PlaySound("san");
                    }
                }

            }
        }
    }

    public void closeOrOpenParasol()
    {
        openGo.gameObject.SetActive(closeOrOpen);
        closeGo.gameObject.SetActive(!closeOrOpen);
    }
}
