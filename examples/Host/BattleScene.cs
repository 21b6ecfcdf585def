// Does the Unity engine's host part: builds the battle scene NewScene.
namespace Host
{
    public static partial class GameScenes
    {
        private static void BuildBattle()
        {
        }
    }
}
