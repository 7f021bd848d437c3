static partial class Scenes
{
    static void GameMainScene() => UnityEngine.Debug.Log("[player] scene GameMain is not built yet");
}
