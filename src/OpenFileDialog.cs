using UnityEngine;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// A skeleton file dialog: it holds layout sizes, textures and state flags, but only gathers drives
/// and the starting path; finished and canceled are never set here.
/// </summary>
public class OpenFileDialog
{
	/// <summary>
    /// Use a preview of the selected texture (shows in lower right corner)
    /// </summary>
    public bool m_bUsePicturePreview;
    /// <summary>
    /// Holds Textures to be loaded in my programmed OnGUI file dialog
    /// </summary>
    public Texture2D m_GUIItems;
    /// <summary>
    /// Holds the preview Picture Texture
    /// </summary>
    public Texture2D m_PreviewTex;
    /// <summary>
    /// Holds the preview texture for moused over files
    /// </summary>
    public Texture2D m_OnHoverTex;
    /// <summary>
    /// Use any GUIStyle you want...choose from the ones stored in the InspectorGUI
    /// </summary>
    public GUIStyle m_CustomStyle;
    public GUIStyle m_CustomStyleText;
    /// <summary>
    /// Just because I did not like the default foldout button, feel free to
    /// choose from the Inspector GUI
    /// </summary>
    public GUISkin m_Skin;
    /// <summary>
    /// Dynamic VectorSize of the File Browser Window - should have something to do
    /// with your original Screensize
    /// </summary>
    public Vector2 m_vBaseWindowSize = new Vector2(640, 480);
    /// <summary>
    /// The Vectorsize of the directory ScrollWindow
    /// </summary>
    public Vector2 m_vDirectoryScrollSize = new Vector2(200, 300);
    /// <summary>
    /// The Vectorsize of the files ScrollWindow
    /// </summary>
    public Vector2 m_vFileScrollSize = new Vector2(200, 400);
    /// <summary>
    /// The Vectorsize of the picture preview window
    /// </summary>
    public Vector2 M_vPicturePreviewSize = new Vector2(200, 200);
    /// <summary>
    /// Base Window size
    /// </summary>
    public Vector2 m_iBaseWindowSize = new Vector2(640, 480);
    /// <summary>
    /// Converts your file to WWW - enabled loadable file
    /// </summary>
    private WWW m_ImageURL;
    /// <summary>
    /// Holds the preview layout options
    /// </summary>
    private GUILayoutOption[] m_PreviewOpt;   
    /// <summary>
    /// Finished Picture Loading and so forth
    /// </summary>
    private bool m_bFileBrowserFinished;
    /// <summary>
    /// Cancel the whole rumba ;)
    /// </summary>
    private bool m_bFileBrowserCanceled;
    /// <summary>
    /// Show the preview of the selected picture
    /// </summary>
    private bool m_bShowPreview;
    private bool m_bLoadDirectories = true;
    /// <summary>
    /// Preview Picture is loading
    /// </summary>
    private bool m_bPreviewLoading;

	private bool m_bTextureSelected;
    /// <summary>
    /// Error Warnings
    /// </summary>
    private string m_ErrorWarning = "Please Select an Image File";
    /// <summary>
    /// Get the location info of the chosen file
    /// </summary>
    private string m_FileLocation;
    /// <summary>
    /// The scroll vectors for the GUI windows like picture preview,
    /// directory viewer and so on
    /// </summary>
    private Vector2 m_vDirectoryScroll;
    private Vector2 m_vFileScroll;
    private Vector2 m_vDiscScroll;
    private Vector2 m_vPictureScroll;
    private Vector2 m_vResolutionChange;
    private Vector2 m_vLastMousePos;


    private bool m_bPreviewPressed;
    /// <summary>
    /// Here I storage my picture file informations
    /// </summary>
    private FileInfo[] m_vCurrentFiles;

    /// <summary>
    /// Info for the current directory
    /// </summary>
    private DirectoryInfo[] m_vCurrentDirectories;

    private List<DirectoryInfo> m_DiscInfo; 
    /// <summary>
    /// File Browser Screen Widht
    /// </summary>
    private float m_fFileBrowserScreenWidth;
    /// <summary>
    /// File Browser Screen Height
    /// </summary>
    private float m_fFileBrowserScreenHeight;
    private int m_iResolutionChange;
    
    private Texture2D m_ScaledAndCroppedTex;
    private Texture2D m_CroppedTex;
    private Texture2D m_PreScaledTex;
    /// <summary>
    /// Will be used to scale the texture
    /// </summary>
    private int m_iTargetWidth;
    private int m_iTargetHeight;
    /// <summary>
    /// used while pre scaling the texture
    /// </summary>
    private float m_fSourceWidth;
    private float m_fSourceHeight;
    /// <summary>
    /// used as dynamic scale factor for the file browser window
    /// </summary>
    private Vector2 m_vScaleFactor;


    /// <summary>
    /// Collects the available drives and sets up the path
    /// </summary>
    void Start()
    {
        // Placeholder 1x1 textures are created here, presumably to be resized once an image is
        // loaded.
        m_ScaledAndCroppedTex = new Texture2D(1, 1);
        m_PreScaledTex = new Texture2D(1, 1);
        m_CroppedTex = new Texture2D(1, 1);
        m_PreviewTex = new Texture2D(1, 1);


        m_PreviewOpt = new GUILayoutOption[2];


        DirectoryInfo m_vNewDir = new DirectoryInfo(Application.dataPath);

        m_DiscInfo = new List<DirectoryInfo>();
        
        // Probes the drive letters A to Z as "X:\\" roots and keeps those that exist, so the list
        // is only filled on systems using drive letters.
        for (int i = 0; i < 26; i++)
        {
            char c = (char)('A' + i);
            string disc_label = c + ":\\";

            DirectoryInfo disc_dir = new DirectoryInfo(disc_label);

            if (disc_dir.Exists)
            {
                m_DiscInfo.Add(disc_dir);
            }
        }

        for (int i=0;i<m_DiscInfo.Count;i++)
        {        
            Debug.Log(m_DiscInfo[i].Name);
        }


        // The browser starts in the application's data folder.
        m_FileLocation = m_vNewDir.FullName;
        m_vDirectoryScroll = new Vector2(0, 0);
        m_vFileScroll = new Vector2(0, 0);
		m_vDiscScroll = new Vector2(0, 0);
        m_vPictureScroll = new Vector2(0, 0);

    }

    /// <summary>
    /// Only stores the scale factor; no window is drawn by this method.
    /// </summary>
    public void ShowFilebrowser(Vector2 vScaleFactor)
    {
        m_vScaleFactor = vScaleFactor;
    }

    void ShowPreview()
    {

    }

    public bool isFinished()
    {
        return m_bFileBrowserFinished;
    }
    public bool isCanceled()
    {
        return m_bFileBrowserCanceled;
    }



}
