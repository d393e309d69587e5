/*
 * Keeps at most one scope transition from the list open at a time, tracking it by index with -1
 * meaning none, and tells GameManager when sniper mode turns on or off. Open is ignored for an
 * out-of-range index or while another transition is open. Close, Shot and SetScale act only on
 * valid indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScopeActionManager : MonoBehaviour
{
    public List<ScopeActionBase> listScopeActions = new List<ScopeActionBase>();

    private int currentActionIndex = -1;

    public bool IsAim
    {
        get
        {
            return (currentActionIndex != -1);
        }
    }

    private void Start()
    {
        for(int i = 0; i < listScopeActions.Count; i++)
        {
            listScopeActions[i].Initialize();
            // Every scope object starts inactive, so none shows until Open activates it.
            listScopeActions[i].gameObject.SetActive(false);
        }
    }

    public void Open(int index)
    {
        if (index < 0 || index >= listScopeActions.Count)
        {
            return;
        }

        if (currentActionIndex != -1)
        {
            return;
        }

        listScopeActions[index].Open();
        currentActionIndex = index;
        GameManager.Instance.OnSniperModeChanged(true);
    }

    public void Close(bool immediate = false)
    {
        if(currentActionIndex < 0 || currentActionIndex >= listScopeActions.Count)
        {
            return;
        }

        if (immediate)
        {
            listScopeActions[currentActionIndex].CloseImmediate();
        }
        else
        {
            listScopeActions[currentActionIndex].Close();
        }

        // The index clears as soon as the close starts, so IsAim turns false and a new Open is
        // accepted while the closing animation may still be playing.
        currentActionIndex = -1;
        GameManager.Instance.OnSniperModeChanged(false);
    }

    public void Shot()
    {
        if (currentActionIndex >= 0 && currentActionIndex < listScopeActions.Count)
        {
            listScopeActions[currentActionIndex].Shot();
        }
    }

    public void SetScale(int index, float scale)
    {
        if(index >= 0 && index < listScopeActions.Count)
        {
            listScopeActions[index].SetScopeScale(scale);
        }
    }
}
