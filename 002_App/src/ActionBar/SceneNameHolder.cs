namespace ActionBar {
    /// <summary>
    /// Request data naming a scene, {sceneName}; the name is the wire name.
    /// </summary>
    internal sealed class SceneNameHolder<T> {
        public T sceneName { get; }
        public SceneNameHolder(T sceneName) { this.sceneName = sceneName; }
    }
}
