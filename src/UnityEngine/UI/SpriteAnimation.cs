/*
 * Plays a frame animation on the attached Image by swapping sprites from SpriteList in Update at
 * FPS frames per second, forward or backward. It can loop, pausing for DelayTime seconds after
 * each wrap. The control methods set the flags and frame index that Update reads, and Stop and
 * Rewind also show frame 0 at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Image))]
    public class SpriteAnimation : MonoBehaviour
    {
        private Image m_ImageScoure;

        /// <summary>
        /// Index of the sprite last shown; Update advances it before displaying, so playback from a
        /// fresh start first shows index 1.
        /// </summary>
        private int m_CurrentFrame;
        private float m_Delta;
        private float m_DelayTime;
        public List<Sprite> SpriteList;
        public bool IsPlaying;

        public int FrameCount
        {
            get { return SpriteList.Count; }
        }

        public float FPS = 5;


        public bool AutoPlay;
        public bool Loop;
        public bool Forward = true;

        public bool NativeSize;
        public int DelayTime;

        void Awake()
        {
            m_ImageScoure = GetComponent<Image>();
        }


        void Start()
        {
            if (this.AutoPlay)
                this.Play();
            else
                IsPlaying = false;

        }

        void Update()
        {
            if (!this.IsPlaying || this.FrameCount == 0)
            {
                return;
            }
            // Counts down the pause after a wrap; frames stay still until it reaches zero.
            if (m_DelayTime > 0)
            {
                m_DelayTime -= Time.deltaTime;
                return;
            }

            this.m_Delta += Time.deltaTime;
            // At FPS 5 a frame lasts 0.2 s; the accumulator is reset to zero rather than reduced,
            // so time beyond the interval is dropped.
            if (this.m_Delta > 1.0f / this.FPS)
            {
                this.m_Delta = 0;
                if (this.Forward)
                {
                    this.m_CurrentFrame++;
                }
                else
                {
                    this.m_CurrentFrame--;
                }

                // Running off either end wraps to the other end when looping; otherwise playback
                // stops and the last shown sprite stays.
                if (this.m_CurrentFrame >= this.FrameCount)
                {
                    if (this.Loop)
                    {
                        this.m_CurrentFrame = 0;
                        m_DelayTime = DelayTime;
                    }
                    else
                    {
                        IsPlaying = false;
                        return;
                    }

                }
                else if (this.m_CurrentFrame < 0)
                {
                    if (this.Loop)
                    {
                        this.m_CurrentFrame = this.FrameCount - 1;
                        m_DelayTime = DelayTime;
                    }
                    else
                    {
                        IsPlaying = false;
                        return;
                    }
                }

                this.SetSprite(m_CurrentFrame);
            }
        }

        private void SetSprite(int idx)
        {
            m_ImageScoure.sprite = SpriteList[idx];

            if (NativeSize)
            {
                //设置图片大小为原始大小  设置后 TexturePack的实际大小和在ngui种设置尺寸一致
                m_ImageScoure.SetNativeSize();

            }
        }

        /// <summary>
        /// Play and PlayReverse keep the current frame index and change only the direction.
        /// </summary>
        public void Play()
        {
            this.IsPlaying = true;
            this.Forward = true;
        }

        public void PlayReverse()
        {
            this.IsPlaying = true;
            this.Forward = false;
        }

        public void Pause()
        {
            this.IsPlaying = false;
        }

        /// <summary>
        /// Resume keeps the last direction, unlike Play.
        /// </summary>
        public void Resume()
        {
            if (!this.IsPlaying)
                this.IsPlaying = true;
        }

        public void Stop()
        {
            this.m_CurrentFrame = 0;
            this.SetSprite(this.m_CurrentFrame);
            this.IsPlaying = false;
        }

        public void Rewind()
        {
            this.m_CurrentFrame = 0;
            this.SetSprite(this.m_CurrentFrame);
            this.Play();
        }
    }

}
