/*
 * Base for resources whose setup comes from a subclass's OnInit: Init stores the default-instance
 * flag, runs OnInit and tears down if it fails, while Destroy clears the flag and then runs
 * OnDestroy.
 */
using UnityEngine;

public abstract class ResObject
{
    protected bool mInit;
    protected bool mCreateDefaultInstance;
    
    protected string mPath = string.Empty;

    public ResObject()
    {
        mInit = false;
    }

    public string pPath
    {
        get
        {
            return mPath;
        }
        set
        {
            mPath = value;
        }
    }

    public bool pInit
    {
        get { return mInit; }
    }

    ~ResObject()
    {
        // The finalizer runs teardown only for objects still marked initialized.
        if (mInit)
        {
            Destroy();
        }
    }

    public bool Init(bool createDefaultInstance = true)
    {
        mCreateDefaultInstance = createDefaultInstance;
        mInit = OnInit();

        if (!mInit)
        {
            Destroy();
        }

        return mInit;
    }

    public void Destroy()
    {
        // The flag is cleared before OnDestroy, so the object already reads as uninitialized
        // during teardown.
        mInit = false;
        OnDestroy();
    }

    protected virtual bool OnInit()
    {
        return false;
    }

    protected virtual void OnDestroy()
    {
        mPath = string.Empty;
    }
}
