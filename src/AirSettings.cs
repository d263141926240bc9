/*
 * Serializable struct of four float movement settings (gravity and three rope values) that the
 * inspector can edit.
 */
using System;
using UnityEngine;

// "Serializable" tag lets us edit this struct in the inspector.
[Serializable]
public struct AirSettings {
    [Tooltip("Custom gravity when in air.")]
    public float Gravity;

    [Tooltip("Custom gravity when in air.")]
    public float RopeUp;

    [Tooltip("Custom gravity when in air.")]
    public float RopeDown;

    [Tooltip("Custom gravity when in air.")]
    public float HuaRope;


    /// <summary>
    /// Gives 20 for every field, where a plain new AirSettings would leave all four at zero.
    /// </summary>
    public static AirSettings Default() {
        AirSettings airSettings = new AirSettings();


        airSettings.Gravity = 20;
        airSettings.RopeUp = 20;
        airSettings.RopeDown = 20;
        airSettings.HuaRope = 20;

        return airSettings;
    }
}
