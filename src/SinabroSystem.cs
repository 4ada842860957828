/*
 * Owns the persistent player file "FilesInformation". On start it copies the bundled
 * streaming-assets file or writes a default one, then keeps it open read/write. The file holds one
 * SettingInformation followed by records, each a 4-byte FileType tag and a serialized
 * FileInformation. FileOpen reads them all and remembers the stream offset of each record, which
 * the modify methods use to seek and re-serialize settings or the current slot in place.
 * SetCurrentFileInformation picks the active slot, and its play formula becomes
 * CurrentPlayFormula.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;


public class SinabroSystem : MonoBehaviour
{
    /// <summary>
    /// 공 is the value Awake sets before any slot is chosen, and FileSave writes no record for it.
    /// </summary>
    public enum FileType { 서류철1, 서류철2, 서류철3, 서류철4, 서류철5, 서류철6, 서류철7, 서류철8, 공 }
    public enum PlayFormulaType { Universal, Standard, Elevation }
    public enum LanguageType { Korean, English }
    
    public static readonly Dictionary<FileType, string> FileName;
    public static readonly int AllPieceCount;
    public static readonly int FrameRate;

    private FileStream SinabroInformationsFile;
    public string StandardDirectoryPath;
    public string StandardFilePath;
    public string CustomerDirectoryPath;
    public string CustomerFilePath;
    public SettingInformation CurrentSettingInformation;
    /// <summary>
    /// Stream offset of each slot's serialized FileInformation, just past its tag. Overwriting in
    /// place relies on the new serialization not growing past the old one into the next record.
    /// </summary>
    public Dictionary<FileType, long> FileInformationsCursor;
    public Dictionary<FileType, FileInformation> FileInformations;
    public FileInformation CurrentFileInformation;

    public static SinabroSystem Component;

    public FileType CurrentFile { get; set; }
    public PlayFormulaType CurrentPlayFormula {get; set;}
    
    static SinabroSystem()
    {
        FileName = new Dictionary<FileType, string>();
        FileName.Add(FileType.서류철1, "서류철1");
        FileName.Add(FileType.서류철2, "서류철2");
        FileName.Add(FileType.서류철3, "서류철3");
        FileName.Add(FileType.서류철4, "서류철4");
        FileName.Add(FileType.서류철5, "서류철5");
        FileName.Add(FileType.서류철6, "서류철6");
        FileName.Add(FileType.서류철7, "서류철7");
        FileName.Add(FileType.서류철8, "서류철8");
        FileName.Add(FileType.공, "공");

        AllPieceCount = 48;

        FrameRate = 60;
    }

    private void Awake()
    {
        // The same name-based reservation as SceneSystem, so a duplicate from a reloaded
        // InitialScene destroys itself.
        if (SceneSystem.Component.TryReservationObject(SceneSystem.SceneType.InitialScene, gameObject) == true)
        {
            Component = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }


        //Frame 고정
        Application.targetFrameRate = FrameRate;
       
        //변수 초기화
        this.CurrentFile = FileType.공;
        this.CurrentPlayFormula = PlayFormulaType.Standard;
        FileInformationsCursor = new Dictionary<FileType, long>();
        FileInformations = new Dictionary<FileType, FileInformation>();

        //파일
        FilePath();
        TryFileCreate();
        FileOpen();
        
    }

    /// <summary>
    /// Always 1920x1080; the flag only chooses windowed or fullscreen.
    /// </summary>
    public void SetResolution(bool windowMode)
    {
        if (windowMode == true)
        {
            Screen.SetResolution(1920, 1080, false);
        }
        else
        {
            Screen.SetResolution(1920, 1080, true);
        }
    }

    /// <summary>
    /// Throws for a type that was not read from the file, such as 공.
    /// </summary>
    public void SetCurrentFileInformation(FileType type)
    {
        this.CurrentFile = type;
        this.CurrentFileInformation = this.FileInformations[type];
        this.CurrentPlayFormula = this.CurrentFileInformation.playFomula;
    }

    /// <summary>
    /// Edit mode keeps its file in a separate TestInitialScene directory under persistentDataPath.
    /// </summary>
    public void FilePath()
    {
        StandardDirectoryPath = Application.streamingAssetsPath + @"\Files\PlayInformation";
        StandardFilePath = StandardDirectoryPath + @"\FilesInformation";
        if (!EditSystem.EditAndSaveBit)
        {
            CustomerDirectoryPath = Application.persistentDataPath + @"\Files\PlayInformation";
        }
        else
        {
            CustomerDirectoryPath = Application.persistentDataPath + @"\Files\TestInitialScene";
        }
        
        CustomerFilePath = CustomerDirectoryPath + @"\FilesInformation";
    }

    /// <summary>
    /// An existing player file is never replaced; the bundled file is copied only when no player
    /// file exists, and File.Copy is told not to overwrite.
    /// </summary>
    public void TryFileCreate()
    {
        //폴더 확인
        if (!Directory.Exists(CustomerDirectoryPath))
        {
            Directory.CreateDirectory(CustomerDirectoryPath);
        }

        //파일 확인
        if (!File.Exists(CustomerFilePath))
        {
            if (!File.Exists(StandardFilePath))
            {
                // FileSave closes its stream, so the FileOpen that follows opens the file again.
                FileSave(CustomerFilePath);
            }
            else
            {
                File.Copy(StandardFilePath, CustomerFilePath, false);
            }
        }
    }

    //File Entrance
    public void FileOpen()
    {
        // This stream stays open for later in-place writes until FileClose.
        this.SinabroInformationsFile = new FileStream(CustomerFilePath, FileMode.Open, FileAccess.ReadWrite);

        BinaryFormatter binaryFormatter = new BinaryFormatter();                

        byte[] typeBytes = new byte[4];

        this.CurrentSettingInformation
            = (SettingInformation)binaryFormatter.Deserialize(SinabroInformationsFile);
        while (SinabroInformationsFile.Position < SinabroInformationsFile.Length)
        {
            typeBytes.Initialize();
            // The tag uses BitConverter's machine byte order, matching FileSave. The cursor is
            // taken after the tag and before Deserialize, and a repeated tag makes Add throw.
            SinabroInformationsFile.Read(typeBytes, 0, 4);
            FileType filetype = (FileType)System.BitConverter.ToInt32(typeBytes, 0);

            FileInformationsCursor.Add(filetype, SinabroInformationsFile.Position);
            FileInformations.Add(filetype, (FileInformation)binaryFormatter.Deserialize(SinabroInformationsFile));           
        }        

    }

    public void FileModifyToSettingInformation()
    {
        if (this.SinabroInformationsFile == null)
        {
            Debug.Log("File Not Open");
            return;
        }

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        
        //설정파일 데이터 파일에 작성
        SinabroInformationsFile.Seek(0, SeekOrigin.Begin);
        // Settings always sit at offset 0, ahead of the first tag.
        binaryFormatter.Serialize(SinabroInformationsFile, CurrentSettingInformation);
    }

    /// <summary>
    /// Stores CurrentFileInformation back into the dictionary and re-serializes it at the offset
    /// recorded for CurrentFile; it logs and returns if the file was never opened.
    /// </summary>
    public void FileModifyToFileInformation()
    {
        if (this.SinabroInformationsFile == null)
        {
            Debug.Log("File Not Open");
            return;
        }

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        
        //파일 데이터 파일에 작성
        FileInformations[CurrentFile] = CurrentFileInformation;
        // Throws if CurrentFile has no recorded offset, for example while it is still 공.
        SinabroInformationsFile.Seek(FileInformationsCursor[CurrentFile], SeekOrigin.Begin);
        binaryFormatter.Serialize(SinabroInformationsFile, CurrentFileInformation);
    }

    /// <summary>
    /// Writes the default layout: default settings, then one tag and FileInformation per FileType
    /// in enum order, skipping 공, giving eight records. One FileInformation instance is reused, and
    /// only its fileType changes.
    /// </summary>
    public void FileSave(string Path)
    {
        this.SinabroInformationsFile = new FileStream(Path, FileMode.Create, FileAccess.Write);

        BinaryFormatter binaryFormatter = new BinaryFormatter();

        byte[] typeBytes = new byte[4];

        SettingInformation settingInformation = new SettingInformation(1.0f, 1.0f,
            false, true, false, LanguageType.Korean);
        binaryFormatter.Serialize(SinabroInformationsFile, settingInformation);

        FileInformation fileInformation = new FileInformation(FileType.공,
            PlayFormulaType.Standard, false, false, 0, false);
        foreach (FileType type in System.Enum.GetValues(typeof(FileType)))
        {
            if (type == SinabroSystem.FileType.공)
            {
                continue;
            }            
            fileInformation.fileType = type;
            typeBytes.Initialize();            

            // GetBytes returns a new four-byte array that replaces the previous one.
            typeBytes = System.BitConverter.GetBytes((int)type);
            SinabroInformationsFile.Write(typeBytes, 0, 4);

            binaryFormatter.Serialize(SinabroInformationsFile, fileInformation);                   
        }
        
        SinabroInformationsFile.Close();
    }

    //File Exit
    public void FileClose()
    {
        // The null check covers the case where neither FileOpen nor FileSave ever ran.
        if (SinabroInformationsFile != null)
        {
            SinabroInformationsFile.Close();
        }
    }
}
