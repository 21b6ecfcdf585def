// Does the Unity engine's host part: builds the prefabs the code instantiates, with blank placeholders for art.
using TelneMex.BattleMedal;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Prefab assets: made once, outside every scene, copied by Instantiate.
    /// </summary>
    public static class Prefabs
    {
        public static void Build(GameData data)
        {
            GameObject soundObj = Engine.CreatePrefab("SoundObj");
            soundObj.AddComponent<SoundActor>();
            data.PrefabList.SoundObj = soundObj;
        }
    }
}
