// Plain stand-ins for the plug-ins and engine packages that do not run here: Cinemachine (virtual cameras
// and their noise), TMPro (TextMeshPro), OldMoatGames (the animated GIF player), ProceduralImage, Tilemaps
// and the composite collider. Members keep the values set on them; nothing is drawn or simulated.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public class CompositeCollider2D : Collider2D
    {
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour
    {
    }

    public class TilemapRenderer : Renderer
    {
    }

    public class TilemapCollider2D : Collider2D
    {
    }
}

namespace UnityEngine.Sprites
{
    /// <summary>Named by a using directive only.</summary>
    internal static class DataUtility
    {
    }
}

namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
    }
}

namespace Cinemachine
{
    public class NoiseSettings : Object
    {
    }

    public class CinemachineComponentBase : Behaviour
    {
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public NoiseSettings m_NoiseProfile;
    }

    public class CinemachineVirtualCamera : Behaviour
    {
        readonly List<CinemachineComponentBase> mPipeline = new List<CinemachineComponentBase>();

        public Transform Follow { get; set; }

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => mPipeline.Find(c => c is T) as T;

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            T component = new T();
            component.mGameObject = gameObject;
            mPipeline.Add(component);
            return component;
        }
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text { get; set; } = "";
    }
}

namespace OldMoatGames
{
    public enum GifPath
    {
        PersistentDataPath
    }

    public class AnimatedGifPlayer : MonoBehaviour
    {
        public GifPath Path { get; set; }
        public string FileName { get; set; } = "";
        public bool AutoPlay { get; set; }

        public void Init()
        {
        }
    }
}
