/*
 * Groups a runner's movement numbers into one struct that can be serialized. Default gives a run
 * speed of 300, a jump of 30, a second jump of 25 and a spring of 45, and halves running and
 * jumping in sand.
 */
using System;
using UnityEngine;

// "Serializable" tag lets us edit this struct in the inspector.
[Serializable]
public struct WalkSettings {
    [Tooltip("跑步速度")]
    public float speed;

    [Tooltip("跳跃速度")]
    public float jumpSpeed;

    [Tooltip("二段跳速度")]
    public float jumpSecondSpeed;

    [Tooltip("弹簧速度")]
    public float tanhuangSpeed;

    [Tooltip("沙子里的跑步倍数")]
    public float shaSpeed;

    [Tooltip("沙子里的跳跃倍数")]
    public float shaJumpSpeed;


    public static WalkSettings Default() {
        // Creating a struct with new zeroes every field, so each of the six fields is set below.
        WalkSettings walkSettings = new WalkSettings();


        walkSettings.speed = 300;
        walkSettings.jumpSpeed = 30;
        walkSettings.jumpSecondSpeed = 25;
        walkSettings.tanhuangSpeed = 45;
        walkSettings.shaSpeed = 0.5f;
        walkSettings.shaJumpSpeed = 0.5f;

        return walkSettings;
    }
}
