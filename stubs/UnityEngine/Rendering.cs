// Stand-in for the Unity engine (headless): rendering, animation and audio components (nothing is drawn or heard).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        private Camera m_WorldCamera;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }

        public bool overrideSorting;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class CanvasRenderer : Component
    {
        private float m_Alpha = 1f;

        public void SetAlpha(float alpha) { m_Alpha = alpha; }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        public Material material
        {
            get
            {
                // A blank Material is made on first read, where Unity copies the renderer's shared
                // material.
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, value < 0 ? 0 : value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++)
            {
                m_Positions[i] = positions[i];
            }
        }

        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public enum WrapMode
    {
        Loop = 2
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Always starts and returns true, where Unity returns false when there is no clip to play.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
    }

    // The audio device: it keeps the clip and volume it is given and plays nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() { }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }
}
