/*
 * Declares two serializable records, one for a save file's state and one for the player's
 * settings. Each has a constructor whose optional parameters supply the defaults.
 */
using System;
using UnityEngine;
[Serializable]
public struct FileInformation
{
    public SinabroSystem.FileType fileType;
    public SinabroSystem.PlayFormulaType playFomula;
    public bool isUsing;
    public bool presentComplete;
    public int collectPieceCount;
    public bool restoreComplete;
    /// <summary>
    /// These defaults apply only when this constructor is called; a no-argument new on the struct
    /// zero-fills every field instead.
    /// </summary>
    public FileInformation(SinabroSystem.FileType fileType = SinabroSystem.FileType.공,
        SinabroSystem.PlayFormulaType playFomula = SinabroSystem.PlayFormulaType.Standard,
        bool isUsing = false, bool presentComplete = false, int collectPieceCount = 0, bool restoreComplete = false)
    {
        this.fileType = fileType;
        this.playFomula = playFomula;
        this.isUsing = isUsing;
        this.presentComplete = presentComplete;
        this.collectPieceCount = collectPieceCount;
        this.restoreComplete = restoreComplete;
    }
}
[Serializable]
public struct SettingInformation
{
    public float musicVolume;
    public float sfxVolume;
    public bool windowMode;
    public bool particleEffect;
    public bool colorExpress;
    public SinabroSystem.LanguageType language;
    /// <summary>
    /// Defaults are full volume on both channels, window mode off, particles on, colour expression
    /// off and Korean. A no-argument new gives zero volumes and the language enum's zero member
    /// instead.
    /// </summary>
    public SettingInformation(float musicVolume = 1.0f, float sfxVolume = 1.0f, bool windowMode = false, bool particleEffect = true, bool colorExpress = false,
        SinabroSystem.LanguageType language = SinabroSystem.LanguageType.Korean)
    {
        this.musicVolume = musicVolume;
        this.sfxVolume = sfxVolume;
        this.windowMode = windowMode;
        this.particleEffect = particleEffect;
        this.colorExpress = colorExpress;
        this.language = language;
    }
}
