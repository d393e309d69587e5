using UnityEngine;
using UnityEngine.UI;

public class ScopeActionBase : MonoBehaviour
{
    private bool isRunning;

    public bool IsRunning
    {
        get
        {
            return isRunning;
        }

        set
        {
            isRunning = value;
        }
    }

    public virtual void Initialize()
    {

    }

    public virtual void Open()
    {
        this.gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void CloseImmediate()
    {
        this.gameObject.SetActive(false);
    }
    
    public virtual void Shot()
    {

    }

    public virtual void SetScopeScale(float scale)
    {

    }
}
