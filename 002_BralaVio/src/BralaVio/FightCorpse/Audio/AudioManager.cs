/*
 * Front end for sound playback. PlaySound turns a table AudioVO into a SoundVO and hands it to
 * SoundManager, while the Stop and Play methods only toggle SoundManager's flags. One shared
 * instance is created when the class is first used.
 */
using ProtoBuf;
using UnityEngine;

using BrateLix.Resources;
using BrateLix.LocalData;
using Welrinex.GameBase.SDK;

namespace BralaVio.FightCorpse.Audio
{
    public class AudioManager
    {

        AudioClip clip;
        string clipName;

        static readonly AudioManager instance = new AudioManager();
        public static AudioManager Instance
        {
            get { return instance; }
        }

        public void PlaySound(AudioVO vo, GameObject obj)
        {
            if (vo == null)
            {
                return;
            }
            // Every sound gets distance 10 and type "resource", and its path is the audio clip
            // folder plus the name. Pitch from the AudioVO is not passed on.
            SoundVO svo = new SoundVO();
            svo.distance = 10f;
            svo.isBg = vo.isBg;
            svo.loop = vo.loop;
            svo.name = vo.name;
            svo.type = "resource";
            svo.path = ResourcesManager.AudioClip_Path + vo.name;
            svo.volume = vo.volume;
            SoundManager.Instance.Play(svo, obj);
        }

        public void StopSound(GameObject obj)
        {
            // Only the first AudioSource on the object is stopped; a null obj throws.
            AudioSource source = obj.GetComponent<AudioSource>();
            if (source != null)
                obj.GetComponent<AudioSource>().Stop();
        }

        public AudioClip GetClip(string name)
        {
            // Loads on the first call and keeps the result in clip; later calls with the same name
            // return that stored clip without loading. If the load does not yield an AudioClip,
            // clip stays null and the next call tries again.
            if (clip == null || clipName != name)
            {
                DownLoadVO vo = new DownLoadVO();
                vo.name = name;
                vo.type = "resource";
                vo.path = ResourcesManager.AudioClip_Path + name;
                clip = ResourceLoadManager.Instance.GetObject(vo) as AudioClip;
                clipName = name;
            }
            return clip;
        }


        public void StopBg()
        {
            SoundManager.Instance.StopBg = true;
        }
        public void PlayBg()
        {
            SoundManager.Instance.StopBg = false;
        }
        public void PlayEffect()
        {
            SoundManager.Instance.StopEffect = false;
        }
        public void StopEffect()
        {
            SoundManager.Instance.StopEffect = true;
        }

        public void SetAudioListener(GameObject obj)
        {
            SoundManager.Instance.SetAudioListener(obj);
        }

        public void StopAll()
        {
            SoundManager.Instance.StopAll = true;
        }

        public void PlayAll()
        {
            SoundManager.Instance.StopAll = false;
        }
    }
}
