/*
 * Plays music and sound effects through pools of AudioSources, one pool per channel. Awake runs
 * fully only in the instance the scene system accepts. It collects each channel's sources from the
 * child hierarchy, applies the saved volumes and starts the opening music. AudioAllocation takes
 * the next source of a channel in rotation, stops it if it is busy and plays the clip chosen by
 * SourceType.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioChannel : MonoBehaviour
{
    public AudioSystem.ChannelType type;
}
public class AudioSystem : MonoBehaviour
{
    #region Information
    /// <summary>
    /// Picks the music track for each server form when AudioAllocation is called with a form.
    /// </summary>
    private static readonly Dictionary<Server.ServerForm, SourceType> FormToType = new Dictionary<Server.ServerForm, SourceType>()
    {
        { Server.ServerForm.시, SourceType.Server시 },
        { Server.ServerForm.나, SourceType.Server나 },
        { Server.ServerForm.브, SourceType.Server브 },
        { Server.ServerForm.로, SourceType.Server로 }
    };
    public enum ChannelType
    {
        Music, SFX_Player, SFX_Other
    }
    /// <summary>
    /// AudioClips is indexed by the numeric value of this enum, so clips must be assigned in this
    /// order, and inserting a member shifts every later slot.
    /// </summary>
    public enum SourceType
    {
        InitialOrSelectServer, // InitialOrSelectServer Scene에서 사용하는 음원
        TutorialOrRestoreServer, // Tutorial Scene이나 RestoreServer Scene에서 사용하는 음원
        Server시, Server나, Server브, Server로, ServerEvent1, ServerEvent2, // Server Scene
        PlayerJump, PlayerCollision, // Player
        PlayerSkillDash, PlayerSkillFireOrQuantumJumpFinish, PlayerSkillChangeGravityAxis, PlayerSkillEndure,
        PlayerSkillQuantumJumpReady, PlayerSkillJet, PlayerSkillDeokdam, // Player skill
        PlayerDamaged,
        ServerPieceCollect, // 이벤트 및 기타
        ChangePointActive, RouterPointActive, SavePointActive, RecordPointActive
    }
    [Header("Elements")]
    public AudioClip[] AudioClips = null;
    #endregion

    #region Data
    private Dictionary<ChannelType, AudioSource[]> AudioSourceSuites = null;
    private Dictionary<ChannelType, int> AudioSourcesIndex = null;
    #endregion

    #region Lifecycle
    public static AudioSystem Component;
    void Awake()
    {
        // A copy that the scene system does not accept destroys itself and returns before touching
        // any pool, so only the accepted instance sets Component.
        if(SceneSystem.Component.TryReservationObject(SceneSystem.SceneType.InitialScene, gameObject))
            Component = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        AudioSourceSuites = new Dictionary<ChannelType, AudioSource[]>();
        AudioSourcesIndex = new Dictionary<ChannelType, int>();
        // Every channel starts with no pool and index -1, so the first GetIndex on a channel
        // returns 0.
        foreach(ChannelType type in System.Enum.GetValues(typeof(ChannelType)))
        {
            AudioSourceSuites.Add(type, null);
            AudioSourcesIndex.Add(type, -1);
        }
        AudioChannel channel;
        Transform child;
        // Each direct child must carry an AudioChannel, and its own children are that channel's
        // AudioSources; a second child with the same type replaces the first pool.
        for(int i = 0; i < transform.childCount; i++)
        {
            channel = transform.GetChild(i).gameObject.GetComponent<AudioChannel>();
            child = channel.gameObject.transform;
            AudioSourceSuites[channel.type] = new AudioSource[child.childCount];
            for (int j = 0; j < AudioSourceSuites[channel.type].Length; j++)
                AudioSourceSuites[channel.type][j] = child.GetChild(j).gameObject.GetComponent<AudioSource>();
        }
        MusicVolumeModify(SinabroSystem.Component.CurrentSettingInformation.musicVolume);
        SFXVolumeModify(SinabroSystem.Component.CurrentSettingInformation.sfxVolume);
        // Edit-and-save mode with a PlaySystem present starts the Server시 track; every other case
        // starts InitialOrSelectServer.
        if (!EditSystem.EditAndSaveBit || PlaySystem.Component == null) // Initial or select server scene일 경우
            AudioAllocation(ChannelType.Music, SourceType.InitialOrSelectServer);
        else // Server scene일 경우
            AudioAllocation(ChannelType.Music, SourceType.Server시);
    }
    #endregion

    #region Utility
    public void AudioAllocation(ChannelType channelType, SourceType sourceType)
    {
        if (AudioClips[(int)sourceType] == null)
        {
            Debug.Log("Add audio clip first");
            return;
        }
        // The chosen source is the one used longest ago, so a burst of sounds cuts off the oldest
        // still playing: with three sources, the first and fourth calls share a source.
        int maxIndex = GetIndex(channelType);
        AudioSource source = AudioSourceSuites[channelType][maxIndex];
        if (source.isPlaying)
            source.Stop();

        source.clip = AudioClips[(int)sourceType];
        source.loop = channelType == ChannelType.Music;
        source.Play();
    }
    public void AudioAllocation(Server.ServerForm serverForm)
    {
        AudioAllocation(ChannelType.Music, FormToType[serverForm]);
    }
    public void MusicStop()
    {
        foreach (AudioSource source in AudioSourceSuites[ChannelType.Music])
        {
            if (source.isPlaying)
                source.Stop();
        }
    }
    public void SFX_PlayerStop()
    {
        foreach (AudioSource source in AudioSourceSuites[ChannelType.SFX_Player])
        {
            if (source.isPlaying)
                source.Stop();
        }
    }
    public void SFX_OtherStop()
    {
        foreach (AudioSource source in AudioSourceSuites[ChannelType.SFX_Other])
        {
            if (source.isPlaying)
                source.Stop();
        }
    }
    public void MusicVolumeModify(float volume)
    {
        foreach (AudioSource source in AudioSourceSuites[ChannelType.Music])
            source.volume = volume;
    }
    public void SFXVolumeModify(float volume)
    {
        foreach (AudioSource source in AudioSourceSuites[ChannelType.SFX_Player])
            source.volume = volume;
        foreach (AudioSource source in AudioSourceSuites[ChannelType.SFX_Other])
            source.volume = volume;
    }
    public void AllAudioStop()
    {
        foreach (ChannelType type in System.Enum.GetValues(typeof(ChannelType)))
        {
            foreach (AudioSource source in AudioSourceSuites[type])
            {
                if (source.isPlaying)
                    source.Stop();
            }
            // Resetting to -1 makes the next allocation on each channel start again from its first
            // source.
            AudioSourcesIndex[type] = -1;
        }
    }

    private int GetIndex(ChannelType type)
    {
        // Wraps modulo the pool size, for example (2 + 1) % 3 = 0. A channel needs at least one
        // source, since a length of 0 makes the modulo divide by zero.
        AudioSourcesIndex[type] = (AudioSourcesIndex[type] + 1) % AudioSourceSuites[type].Length;
        return AudioSourcesIndex[type];
    }
    #endregion
}
