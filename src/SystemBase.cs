/*
 * Abstract base for game systems that turns the ObjectBase lifecycle into OnSystem hooks. Each
 * override runs the base step first and then its matching hook, so subclasses override only the
 * hooks. Level unload, level loaded and focus changes arrive through public methods that other
 * code calls directly.
 */
using UnityEngine;

public abstract class SystemBase : ObjectBase {
    protected SystemBase() {
        
    }

    protected override void OnInit() {
        base.OnInit();

        OnSystemInit();
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        OnSystemDestroy();
    }

    protected override void OnUpdate(float deltaTime) {
        base.OnUpdate(deltaTime);

        OnSystemUpdate(deltaTime);
    }

    protected override void OnFixedUpdate(float deltaTime) {
        base.OnFixedUpdate(deltaTime);

        OnSystemFixedUpdate(deltaTime);
    }

    protected override void OnLateUpdate(float deltaTime) {
        base.OnLateUpdate(deltaTime);

        OnSystemLateUpdate(deltaTime);
    }

    public void OnLevelGoingUnload() {
        OnSystemLevelGoingUnload();
    }

    public void OnLevelWasLoaded(int levelId) {
        OnSystemLevelWasLoaded(levelId);
    }

    public void OnApplicationFocus(bool focus) {
        OnSystemApplicationFocus(focus);
    }

    /// <summary>
    /// Empty defaults, so a subclass overrides only the hooks it needs and calling base from an
    /// override does nothing extra.
    /// </summary>
    protected virtual void OnSystemInit() {
        
    }

    protected virtual void OnSystemDestroy() {

    }

    protected virtual void OnSystemUpdate(float deltaTime) {

    }

    protected virtual void OnSystemFixedUpdate(float deltaTime) {

    }

    protected virtual void OnSystemLateUpdate(float deltaTime) {

    }

    protected virtual void OnSystemLevelGoingUnload() {
        
    }

    protected virtual void OnSystemLevelWasLoaded(int levelId) {
        
    }

    protected virtual void OnSystemApplicationFocus(bool focus) {

    }
}
