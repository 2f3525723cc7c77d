/*
 * Downloads a queue of patch files through Unity's cache one at a time, driven by a state machine
 * in Update. AddPatchData fills the queue and StartDownload supplies the server address and
 * platform folder and arms the machine; Update then starts a coroutine for the head entry whenever
 * it is idle and not finished. A failed download goes to the back of the queue and waits on
 * PatchSystemRetryTimer before the next attempt, while a download stuck for 30 seconds fails the
 * run. Callers poll isDownloadCompleted, isDownloadSuccess and the counters for progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remove on a List&lt;PatchData&gt; compares all three fields by value, so removing a copy removes
/// the first entry with the same version, file and checksum.
/// </summary>
struct PatchData
{
	public PatchData(int ver, string patchFile, uint crc)
	{
		this.ver = ver;
		this.patchFile = patchFile;
		this.crc = crc;
	}

	public int ver;
	public string patchFile;
	public uint crc;
}

public class PatchSystemLoader : MonoBehaviour {
	
	/// <summary>
	/// Ready and Success both mean idle between files, and Update starts the next coroutine from
	/// either; Finish means the queue drained and Fail means the run stopped.
	/// </summary>
	enum DownloadState : int
	{
		None = 0,
		Ready,
		RetryWait,
		Downloading,
		Success,
		Fail,
		Finish,
	}

	DownloadState dnState = DownloadState.None;

	PatchSystemRetryTimer retryTimer = new PatchSystemRetryTimer();

	List<PatchData> updatePatchList = new List<PatchData>();
	List<string> errorList = new List<string>();

	WWW wwwPatchData = null;
	/// <summary>
	/// Seconds spent in the current state; ChangeDownloadState zeroes it, so while Downloading it
	/// measures the running download alone.
	/// </summary>
	float dnTimeOutTimer = 0;

	/// <summary>
	/// Counts entries taken off the queue, whether freshly fetched or already cached.
	/// </summary>
	int serverDownloadCount = 0;

	string addressUrl = string.Empty;
	string platformPath = string.Empty;

	string patchErrorLog = string.Empty;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Fail falls through here but is stopped at the final check, since isDownloadCompleted
		// counts it as done.
		if(dnState == DownloadState.None || dnState == DownloadState.Finish)
			return;

		if(dnState == DownloadState.RetryWait)
		{
			retryTimer.Update(Time.deltaTime);
			if(retryTimer.isTimeOut() == true)
			{
				ChangeDownloadState(DownloadState.Fail);
				return;
			}
			else
			{
				if(retryTimer.isNeedRetry() == true)
				{
					// The timer is parked and the state set to Ready, which falls through to start
					// the retry in this same frame.
					retryTimer.PauseTimer();
					ChangeDownloadState(DownloadState.Ready);
				}
				else
					return;
			}
		}
		else
		{
			if(dnState == DownloadState.Downloading)
			{
				dnTimeOutTimer += Time.deltaTime;
				// A download still running 30 seconds after it began is stopped and disposed, and
				// the run fails outright without a retry.
				if(dnTimeOutTimer >= 30)
				{
					StopAllCoroutines();
					if(wwwPatchData != null)
					{
						wwwPatchData.Dispose();
						wwwPatchData = null;
					}
					ChangeDownloadState(DownloadState.Fail);
					return;
				}
			}
		}
		
		if(isDownloadCompleted() == false && dnState != DownloadState.Downloading)
		{
			StartCoroutine(Async_UpdateNextPatchFile());
		}
	}

	IEnumerator Async_UpdateNextPatchFile()
	{
		// Set before any yield so the next Update sees Downloading and does not start a second
		// coroutine.
		ChangeDownloadState(DownloadState.Downloading);
		{	
			if(updatePatchList.Count > 0)
			{
				PatchData updatePatchData = updatePatchList[0];

				// Only entries without a checksum may be skipped on a cache hit; entries with one
				// are always passed to LoadFromCacheOrDownload together with it.
				if(updatePatchList[0].crc == 0 && Caching.IsVersionCached(updatePatchData.patchFile, updatePatchData.ver) == true)
				{
					updatePatchList.Remove(updatePatchData);
					ChangeDownloadState(DownloadState.Success);
				
					serverDownloadCount++;
				}
				else
				{
					int ver = updatePatchList[0].ver;
					// Address A, platform P and file F give the URL "A/P/F".
					string url = addressUrl + "/" + platformPath + "/" + updatePatchList[0].patchFile;

					wwwPatchData = WWW.LoadFromCacheOrDownload(url, ver, updatePatchList[0].crc);
					
					yield return wwwPatchData;
					
					if(wwwPatchData == null)
					{
						updatePatchList.Remove(updatePatchData);
						ChangeDownloadState(DownloadState.Success);
						
						Debug.LogWarning("download is null : " + url);
					}
					else
					{
						if(string.IsNullOrEmpty(wwwPatchData.error) == false)
						{
							patchErrorLog = url + wwwPatchData.error;

							if(retryTimer.isTimeOut() == true)
								ChangeDownloadState(DownloadState.Fail);
							else
							{
								// Requeued at the tail so other files are tried first; the copy is
								// equal by value, so Remove drops the head entry and the new tail
								// survives.
								PatchData tailPatchData = new PatchData(updatePatchData.ver, updatePatchData.patchFile, updatePatchData.crc);
							
								updatePatchList.Remove(updatePatchData);
								updatePatchList.Add(tailPatchData);
							
								retryTimer.ActiveRetryTimer();
								ChangeDownloadState(DownloadState.RetryWait);
							}
							
							Debug.LogWarning("download error : " + wwwPatchData.error);
						}
						else
						{
							// An entry with a checksum leaves the queue only if the cache now
							// reports its version; otherwise it stays at the head and Success
							// makes Update request it again next frame.
							if(updatePatchData.crc != 0)
							{
								if(Caching.IsVersionCached(updatePatchData.patchFile, updatePatchData.ver) == true)
								{
									updatePatchList.Remove(updatePatchData);

									serverDownloadCount++;	
								}
							}
							else
							{
								updatePatchList.Remove(updatePatchData);

								serverDownloadCount++;
							}
							
							ChangeDownloadState(DownloadState.Success);
							// A success clears the accumulated failure time, so the retry budget
							// counts consecutive failures only.
							retryTimer.Reset();
							
							// Unload(false) releases the bundle while keeping any objects already
							// loaded from it; nothing is loaded from it here.
							if(wwwPatchData.assetBundle != null)
								wwwPatchData.assetBundle.Unload(false);
						}
					}
					
					wwwPatchData = null;
				}
			}
			else
			{
				ChangeDownloadState(DownloadState.Finish);
			}	
		}
	}

	void ChangeDownloadState(DownloadState state)
	{
		dnTimeOutTimer = 0;
		dnState = state;
	}
	
	public void Clear()
	{
		ChangeDownloadState(DownloadState.None);
		updatePatchList.Clear();
	}
	
	/// <summary>
	/// Entries must be added with AddPatchData before this call; an empty queue goes straight to
	/// Finish.
	/// </summary>
	public void StartDownload(string address, string platformPath)
	{
		addressUrl = address;
		this.platformPath = platformPath;
		
		if(updatePatchList.Count == 0)
			ChangeDownloadState(DownloadState.Finish);
		else
			ChangeDownloadState(DownloadState.Ready);
	}
	
	/// <summary>
	/// Restarts after a Fail with a fresh retry budget; the queue keeps its remaining entries in
	/// their current order.
	/// </summary>
	public void RetryPatch()
	{
		ChangeDownloadState(DownloadState.Ready);
		retryTimer.Reset();
	}
	
	public void AddPatchData(int ver, string patchFilename, uint crc)
	{
		PatchData patchData = new PatchData(ver ,patchFilename, crc);
		updatePatchList.Add(patchData);
	}
	
	public string GetPatchErrorLog()
	{
		return patchErrorLog;
	}
	
	public bool isDownloadCompleted()
	{
		return (dnState == DownloadState.Finish || dnState == DownloadState.Fail) ? true : false; 
	}

	public bool isDownloadSuccess()
	{
		return (dnState == DownloadState.Finish) ? true : false; 
	}

	public int GetRemainDownloadCount()
	{
		return updatePatchList.Count;
	}
	
	public int GetServerDownloadCount()
	{
		return serverDownloadCount;
	}
}
