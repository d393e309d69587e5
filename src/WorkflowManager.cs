/*
 * Runs Workflow objects one at a time from a FIFO queue, showing a loading panel from the
 * Workflow/Workflow resource under the scene's Canvas while they run. Add enqueues a workflow and
 * starts it at once only when none is current. The current workflow's Update is called each frame,
 * and Exit ends it and starts the next or requests closing the panel. Clear stops the current
 * workflow and drops the queue. Hiding the panel waits for the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Workflow
{
    public CoroutineHandler coroutineHandler;

    public virtual void Work()
    {

    }

    public virtual void Update()
    {

    }
}

public class WorkflowManager : Singleton<WorkflowManager>
{
    Queue<Workflow> que = new Queue<Workflow>();
    Workflow current = null;

    GameObject loadingPanel = null;
    bool closePanel = false;
    protected WorkflowManager() { }

    public void Add(Workflow workflow, bool loading = true)
    {
        // Resetting the flag cancels a close requested earlier in the same frame, so a workflow
        // added right after the last one exited keeps the panel up.
        closePanel = false;

        if (loadingPanel == null)
        {
            loadingPanel = Instantiate(Resources.Load("Workflow/Workflow")) as GameObject;
            loadingPanel.transform.SetParent(GameObject.Find("Canvas").transform);

            var rect = loadingPanel.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0, 0);
            rect.sizeDelta = new Vector2(0, 0);
            loadingPanel.transform.localPosition = Vector3.zero;
            loadingPanel.transform.localScale = Vector3.one;
            loadingPanel.transform.localRotation = Quaternion.identity;
        }

        que.Enqueue(workflow);

        // While another workflow is running, the loading argument is ignored and panel visibility
        // is left as it is.
        if (current == null)
        {
            SetLoadingVisible(loading);
            StartWorkflow();
        }
    }

    public void Exit()
    {
        if (current != null)
        {
            Debug.Log(current.GetType().Name + " end");

            // A running coroutine handler is stopped before the next workflow starts.
            if (current.coroutineHandler != null)
                current.coroutineHandler.Stop();

        }

        current = null;

        if (que.Count > 0)
            StartWorkflow();
        else
            Close();
    }

    public void Clear()
    {
        if (current != null)
        {
            Debug.Log(current.GetType().Name + " end");

            if (current.coroutineHandler != null)
                current.coroutineHandler.Stop();

        }

        current = null;
        que.Clear();

        Close();
    }

    public void StartWorkflow()
    {
        // Dequeue throws on an empty queue; Add has just enqueued, and Exit checks the count
        // first.
        current = que.Dequeue();

        if (current != null)
        {
            Debug.Log(current.GetType().Name + " begin");
        }

        current.Work();
    }

    public void Close()
    {
        closePanel = true;
        Debug.Log("workflow close");
    }

    void Update()
    {
        if (closePanel)
        {
            SetLoadingVisible(false);
            closePanel = false;
        }

        if (current != null)
            current.Update();
    }

    /// <summary>
    /// IsComplete is always the negation of IsWork.
    /// </summary>
    public bool IsWork() => que.Count > 0 || current != null;
    public bool IsComplete() => que.Count == 0 && current == null;

    void SetLoadingVisible(bool visible)
    {
        if (loadingPanel != null)
            loadingPanel.SetActive(visible);
    }
}
