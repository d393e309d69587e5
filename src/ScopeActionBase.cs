/*
 * Base for scope transitions: Open and Close only switch this object on and off, and subclasses
 * extend them with coroutines kept in scopeCoroutine. Initialize, Shot and SetScopeScale are empty
 * hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScopeActionBase : MonoBehaviour
{
    private bool isRunning;

    protected Coroutine scopeCoroutine;           //コルーチン保存用変数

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
        // Subclasses call this before starting their coroutine, because StartCoroutine fails on an
        // inactive object.
        this.gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        this.gameObject.SetActive(false);
    }

    //開く、閉じるのコルーチンを停止
    protected void StopCoroutine() {
        if( scopeCoroutine != null )
            StopCoroutine( scopeCoroutine );

    }

    /// <summary>
    /// Coroutines on this component stop when its object is deactivated, so any transition still
    /// running ends here.
    /// </summary>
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
