/*
 * Base class for tool activities that play sounds in three phases: start (InAction), action
 * (Action) and finish (DoneOutAction). UpdateAudioData looks up an item by name in ArmsData and
 * caches one clip group per phase. Each PlayRandom method then plays a random clip from its group.
 * Subclasses call UpdateAudioData before the Play methods; until it has run, every group is null
 * and nothing plays.
 */
using Other;
using Survival.Models;
using System.Linq;
using UnityEngine;

namespace Survival.Activities
{
    public class AudioActivity
    {
        private readonly ArmsData _armsData;
        private readonly AudioPlayer _audioPlayer;

        /// <summary>
        /// One cached clip group per phase. A group is null when the item has no group for that
        /// phase, or when the item is not in ArmsData.
        /// </summary>
        private ToolsAudio _toolsInAudio;
        private ToolsAudio _toolsActionAudio;
        private ToolsAudio _toolsOutAudio;

        /// <summary>
        /// Name of the last item looked up. Calling again with the same name skips the query
        /// entirely.
        /// </summary>
        private string _thingName;

        /// <summary>
        /// The clip each phase played last. It is used to avoid restarting a phase's sound while
        /// that sound is still playing.
        /// </summary>
        private AudioClip _clipInAudioClip;
        private AudioClip _clipActionAudioClip;
        private AudioClip _clipOutAudioClip;

        public AudioActivity(ArmsData armsData, AudioPlayer audioPlayer)
        {
            this._armsData = armsData;
            this._audioPlayer = audioPlayer;
        }

        /// <summary>
        /// The name is stored before the lookup. A name with no entry in ArmsData therefore clears
        /// all three groups once and is not queried again on later calls.
        /// </summary>
        protected void UpdateAudioData(string thingName)
        {
            if (_thingName != thingName)
            {
                _thingName = thingName;

                var selection = from arm in _armsData.List
                                where arm.Name == _thingName
                                select arm;

                // Only the first ArmsData entry with a matching name is used. Within it, only the
                // first clip group for each phase is used.
                if (selection.Count() > 0)
                {
                    var itemSel = selection.First();
                    var clipsInFiltered = from clips in itemSel.Clips
                                          where clips.AudioState == ToolsAudioState.InAction
                                          select clips;

                    if (clipsInFiltered.Count() > 0)
                    {
                        _toolsInAudio = clipsInFiltered.FirstOrDefault();
                    }
                    else
                    {
                        _toolsInAudio = null;
                    }


                    var clipsFiltered = from clips in itemSel.Clips
                                        where clips.AudioState == ToolsAudioState.Action
                                        select clips;

                    if (clipsFiltered.Count() > 0)
                    {
                        _toolsActionAudio = clipsFiltered.FirstOrDefault();
                    }
                    else
                    {
                        _toolsActionAudio = null;
                    }

                    var clipsOutFiltered = from clips in itemSel.Clips
                                           where clips.AudioState == ToolsAudioState.DoneOutAction
                                           select clips;

                    if (clipsOutFiltered.Count() > 0)
                    {
                        _toolsOutAudio = clipsOutFiltered.FirstOrDefault();
                    }
                    else
                    {
                        _toolsOutAudio = null;
                    }

                }
                else
                {
                    CleanAudio();
                }
            }
        }

        private void CleanAudio()
        {
            _toolsInAudio = null;
            _toolsActionAudio = null;
            _toolsOutAudio = null;
        }

        /// <summary>
        /// Skips playback if the player is still playing the clip this phase last chose; the check
        /// compares clip names. Otherwise it picks an index with the integer Random.Range, whose
        /// upper bound is exclusive, so a group of 3 clips yields index 0, 1 or 2.
        /// </summary>
        protected void PlayRandomInAudio()
        {
            if (_clipInAudioClip != null && _audioPlayer.ClipName == _clipInAudioClip.name && _audioPlayer.IsPlay)
                return;

            if (_toolsInAudio != null)
            {
                _clipInAudioClip = _toolsInAudio.Clips[UnityEngine.Random.Range(0, _toolsInAudio.Clips.Length)];
                _audioPlayer.Play(_clipInAudioClip);
            }
        }

        /// <summary>
        /// Same rule as PlayRandomInAudio, applied to the action-phase group.
        /// </summary>
        protected void PlayRandomActionAudio()
        {
            if (_clipActionAudioClip != null && _audioPlayer.ClipName == _clipActionAudioClip.name && _audioPlayer.IsPlay)
                return;

            if (_toolsActionAudio != null)
            {
                _clipActionAudioClip = _toolsActionAudio.Clips[UnityEngine.Random.Range(0, _toolsActionAudio.Clips.Length)];
                _audioPlayer.Play(_clipActionAudioClip);
            }
        }

        /// <summary>
        /// Same rule as PlayRandomInAudio, applied to the finishing-phase group.
        /// </summary>
        protected void PlayRandomOutAudio()
        {
            if (_clipOutAudioClip != null && _audioPlayer.ClipName == _clipOutAudioClip.name && _audioPlayer.IsPlay)
                return;

            if (_toolsOutAudio != null)
            {
                _clipOutAudioClip = _toolsOutAudio.Clips[UnityEngine.Random.Range(0, _toolsOutAudio.Clips.Length)];
                _audioPlayer.Play(_clipOutAudioClip);
            }
        }
    }
}
