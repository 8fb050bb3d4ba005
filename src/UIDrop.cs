/*
 * Slides an object back and forth between two local positions by a fixed step per frame, and
 * reports arrival through a C# delegate and a Lua function. UIDropQueue chains several of them so
 * each starts only when the one before reports finished. Callbacks are one-shot: each is cleared
 * before it runs, and Reset clears both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIDrop : MonoBehaviour
{
    public delegate void OnFinish();

    public OnFinish OnFinished;
    public LuaFunction OnLuaFinished;
    public Vector3 position1;
    public Vector3 position2;
    public float moveStep = 10f;
    public bool startHide = false;
    public bool onceLoop = false;

    private int currentIndex = 0;
    private Vector3 currentTarget;
    private Vector3 currentPosition;

    // Use this for initialization
    void Awake()
    {
        Reset();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Reset()
    {
        currentIndex = 0;
        currentTarget = position1;
        currentPosition = position1;
        gameObject.transform.localPosition = position1;
        OnFinished = null;
        OnLuaFinished = null;

        if (startHide)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each call flips the target, so the first call heads to position2 and the next back to
    /// position1.
    /// </summary>
    public void OnClickMove()
    {
        gameObject.SetActive(true);

        if (currentIndex == 0)
        {
            currentIndex = 1;
            currentTarget = position2;
        }
        else
        {
            currentIndex = 0;
            currentTarget = position1;
        }
    }

    public bool MovementState()
    {
        if (currentIndex == 1)
        {
            return true;
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {

        if (gameObject.transform.localPosition.Equals(currentTarget))
        {
            return;
        }

        Vector3 x = currentPosition;
        Vector3 v = currentTarget - x;
        float length = v.magnitude;
        if (length == 0)
        {
            gameObject.transform.localPosition = currentPosition;
            return;
        }

        // Within one step, the object snaps to the target: from 25 units away with moveStep 10, it
        // moves 10, then 10, then snaps the last 5.
        if (length <= moveStep)
        {
            currentPosition = currentTarget;

            // With startHide, the object is shown only while it is away from position1.
            if (startHide && currentIndex == 0)
            {
                gameObject.SetActive(false);
            }

            var func = OnLuaFinished;

            if (OnLuaFinished != null)
            {
                OnLuaFinished = null;

                func.Call();
            }

            // With onceLoop, reaching position2 restores the Lua callback and turns back, so
            // OnFinished fires only once the object is home at position1.
            if (onceLoop && MovementState())
            {
                OnLuaFinished = func;
                OnClickMove();
            }
            else if (OnFinished != null)
            {
                OnFinish finish = OnFinished;
                OnFinished = null;
                finish();
            }
        }
        else
        {        
            currentPosition = x + v.normalized * moveStep;
        }
        gameObject.transform.localPosition = currentPosition;
    }
}

public class UIDropQueue : MonoBehaviour
{
    public delegate void OnFinish();

    public OnFinish OnFinished;
    public UIDrop[] uiDrops;

    private Queue<UIDrop> dropQueue = new Queue<UIDrop>();

    /// <summary>
    /// Must run before StartMove: it resets every drop, which also clears their callbacks, and
    /// fills the queue in array order.
    /// </summary>
    public void Reset()
    {
        dropQueue.Clear();

        foreach (UIDrop element in uiDrops)
        {
            element.Reset();
            dropQueue.Enqueue(element);
        }
    }

    public void StartMove()
    {
        if (dropQueue.Count <= 0)
        {
            return;
        }

        UIDrop uiDrop = dropQueue.Dequeue();
        uiDrop.OnFinished = OnDropFinish;
        uiDrop.OnClickMove();
    }

    /// <summary>
    /// After the last drop finishes, the queue's own OnFinished runs; it is not cleared, so it
    /// fires again on a later run.
    /// </summary>
    private void OnDropFinish()
    {
        if (dropQueue.Count <= 0)
        {
            if (OnFinished != null)
            {
                OnFinished();
            }
        }
        else
        {
            UIDrop uiDrop = dropQueue.Dequeue();
            uiDrop.OnFinished = OnDropFinish;
            uiDrop.OnClickMove();
        }
    }
}
