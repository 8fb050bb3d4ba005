/*
 * Writes downloaded asset bundle bytes into the local cache folder, either at once through
 * SaveAssetbundleSync or one file at a time through a queue drained by coroutines.
 * StartSaveAssetbundle skips files already on disk or already queued, enqueues a FileData and
 * starts StartWorking. StartWorking dequeues only while WorkState is kWS_STOP and then sets it to
 * kWS_WORKING. SaveFile sets it back after each write and restarts StartWorking, so one write
 * finishes before the next begins. The component must sit on an active GameObject for these
 * coroutines to run.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class AssetsCache : MonoBehaviour
{
	public enum kWorkState
	{
		kWS_STOP = 0,		// 空闲
		kWS_WORKING,		// 忙碌
	};

	private kWorkState WorkState = kWorkState.kWS_STOP;
	
	Queue queue = new Queue();
	public class FileData
	{
		public byte[] bytes {get; private set;}
		public string filename {get; private set;}

		public FileData(string _filename, byte[] _bytes)
		{
			filename = _filename;
			bytes = _bytes;
		}
	}

	/// <summary>
	/// Before writing, deletes every file in the target folder named like the target without its
	/// extension plus ".*". For example, ".../ui/login.unity3d" removes "login.*", writes
	/// "login.unity3d_", then moves it onto "login.unity3d". The bytes therefore appear under the
	/// final name only once the write is complete.
	/// </summary>
	private static void __writeFile(string _filename, byte[] _bytes)
    {
	    if (string.IsNullOrEmpty(_filename))
	    {
		    Debug.LogError("Error Save : invalid filename!");
		    return ;
	    }

	    if (_bytes == null || _bytes.Length == 0)
	    {
		    Debug.LogError("Error Save : invalid data");
		    return ;
	    }

	    Debug.Log("Save :" + _filename + " DataSize : " + _bytes.Length);

	    string dir = Path.GetDirectoryName(_filename);
	    if (!Directory.Exists(dir))
	    {
		    Directory.CreateDirectory(dir);
	    }
        else
        {
            //remove other version asset
            string name = Path.GetFileName(_filename);
            int suffixIndex = name.LastIndexOf('.');
            if (suffixIndex >= 0)
                name = name.Substring(0, suffixIndex);
            
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            FileInfo[] fis = dirInfo.GetFiles(name + ".*");
            foreach(var item in fis)
            {
                item.Delete();
            }
        }
	    string newFilename = _filename + "_";

	    File.WriteAllBytes(newFilename, _bytes);
        {
            FileInfo file = new FileInfo(newFilename);
            if(File.Exists(_filename))
                File.Delete(_filename);
            file.MoveTo(_filename);
        }
    }

	void Awake ()
	{
	    
	}

	public static string FindAssetFileInLocal(string assetname, string version)
	{
		string filename = GameAssetConfig.GetLocalPath(assetname);
		if (File.Exists(filename))
		{
			return filename;
		}

		return string.Empty;
	}

	public static void SaveAssetbundleSync(string assetName, byte[] abData)
	{
		__writeFile(GameAssetConfig.GetLocalPath(assetName), abData);
	}
	
	/// <summary>
	/// Waits one frame before writing. An exception from the write is logged, and because the state
	/// reset and restart come after the catch, the queue keeps moving.
	/// </summary>
	IEnumerator SaveFile(FileData data)
	{
		yield return null;

		try
		{
			__writeFile(data.filename.ToLower(), data.bytes);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}

		WorkState = kWorkState.kWS_STOP;
		
		StartCoroutine(StartWorking());
	}

	void Start () {		
	}
	
	public void StartSaveAssetbundle(string assetName, byte[] assetbundle)
    {
        // Checks the path as returned and also its lowercase form, since files saved through the
        // queue use the lowercase path.
        if (!string.IsNullOrEmpty(FindAssetFileInLocal(assetName, string.Empty)) || File.Exists(GameAssetConfig.GetLocalPath(assetName).ToLower()))
		{
			return ;
		}

		string filename = GameAssetConfig.GetLocalPath(assetName).ToLower();
        foreach (FileData i in queue)
		{
			if (i != null && i.filename == filename)
			{
				return ;
			}
		}
		
		queue.Enqueue(new FileData(filename, assetbundle));
		
		StartCoroutine(StartWorking());
	}
	
	//  这里面作了串行化，;  当前文件未写入之前， 不开始写入下一个文件
	IEnumerator StartWorking()
	{
		if (WorkState == kWorkState.kWS_STOP)
		{
			if (queue.Count != 0)
			{
				WorkState = kWorkState.kWS_WORKING;
				
				FileData data = queue.Dequeue() as FileData;
				
				StartCoroutine(SaveFile(data));
			}
		}

		yield return null;
	}
}
