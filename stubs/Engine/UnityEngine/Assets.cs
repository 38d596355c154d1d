// Stand-ins for Unity's Sprite, Texture2D, AudioClip and AudioSource: a sprite keeps its texture's bytes and size;
// an AudioSource is a device stand-in that prints what it plays.
using System;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        internal byte[] m_Bytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Keeps the bytes; a PNG's size is read from its header.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            m_Bytes = data;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;

        public void PlayDelayed(float delay)
        {
            Console.WriteLine("[audio] " + clip.name + " delay " + delay);
        }
    }
}
