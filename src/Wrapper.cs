/*
 * Wraps three native functions bound through DllImport("__Internal") behind a lazily created
 * singleton. In the editor, log messages replace the native calls. The gallery and camera paths
 * also write "none" to the "sb_result" preference there.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Wrapper {

    private static Wrapper _instance = null;

    public static Wrapper instance
	{
        get
		{
            if (_instance == null)
			{
                // The constructor stores itself in _instance, so the new object needs no
                // assignment here.
                new Wrapper();
            }
            return _instance;
        }
    }
	
	[DllImport("__Internal")]
    	public static extern void startCall( string url, string request );
	
	[DllImport("__Internal")]
    	public static extern void showPhotoGallery( int pics, int orientation);
	
	[DllImport("__Internal")]
    	public static extern void showCamera( int pics );
	
	public Wrapper() 
	{
        // A second construction logs an error and leaves the first instance in place, although the
        // caller still receives the new object.
        if (_instance != null)
		{
            Debug.LogError("Cannot have two instances of XCodeWrapper singleton.");
            return;
        }
		
        _instance = this;
    }
	
	public void ShowPhotoGallery(int pics, int orientation)
	{
		if(!UnityEngine.Application.isEditor)
		{
			
			showPhotoGallery(pics, orientation);
			
		}
		else
		{
			
			PlayerPrefs.SetString("sb_result","none");
			
			Debug.Log("ShowPhotoGallery is not avaible in Editor Mode");
			
		}
		
		
	}
	
	
	public void ShowCamera(int pics)
	{
		if(!UnityEngine.Application.isEditor)
		{
			
			showCamera(pics);
			
		}
		else
		{
			
			PlayerPrefs.SetString("sb_result","none");
			
			Debug.Log("ShowCamera is not avaible in Editor Mode");
			
		}
		
		
	}
	
	public void StartCall(string url, string request)
	{
		
		if(!UnityEngine.Application.isEditor)
		{
			
			startCall(url, request);
			
		}
		else
		{
			
			Debug.Log("X-Code funtion startCall called with "+url);
			
		}
		
	}
}
