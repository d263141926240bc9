using System;
using UnityEngine;

// "Serializable" tag lets us edit this struct in the inspector.
[System.Serializable]
public struct EffectSetting {
    public GameObject effect_Run;


    /// <summary>
    /// effect_Run starts as null, so it must be assigned before it is used.
    /// </summary>
    public static EffectSetting Default() {
        EffectSetting effectSetting = new EffectSetting();

        effectSetting.effect_Run = null;

        return effectSetting;

    }
}
