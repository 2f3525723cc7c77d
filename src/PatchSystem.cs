/*
 * Runs the patch download as a state machine advanced each frame in Update according to patchStep.
 * From None, a coroutine fetches the full patch list from the address and platform set by
 * SetAddress. After parsing, the entries are split round-robin among reusable PatchSystemLoader
 * components. Polling waits in DownloadPatchFileReady until StartPatch has been called, then in
 * DownloadPatchFile until every loader succeeds or one fails. After success, the
 * AssetBundleManager load starts and a two-second pause leads to Success. CrcStart reuses the same
 * loaders over every list entry and reports progress through eventCrc, and every entry into Fail
 * is reported to the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PatchSystem : MonoSingleton<PatchSystem>
{
    /// <summary>
    /// Number of loaders created on the first list build; entries are dealt to them in turn.
    /// </summary>
    private const int MULTI_DN_NUM = 4;

    private string address;

    /// <summary>
    /// The full URL adds the asset bundle file extension after this name.
    /// </summary>
    private string fullPatchListName = "FullPatchList.bytes";
    
    private WWW wwwPatchList;
    /// <summary>
    /// Seconds spent in DownloadFullPatchList. It is reset on entering None, and reaching 30 s
    /// sends the system to Fail.
    /// </summary>
    private float fullPatchListTimer = 0.0f;

    private int totalPatchListCount = 0;
    private int needDNCount = 0;
    private long totalDNFileSize = 0; //Byte

    private PatchSystemManager manager;

    private PatchSystemRetryTimer retryTimer = new PatchSystemRetryTimer();

    private List<PatchSystemLoader> dnLoader = new List<PatchSystemLoader>();

    private string patchErrorLog = string.Empty;

    private PatchStep patchStep;
    private bool runPatchDownload = false;

    private float successWaitTime;

    private int documentBundleAlreadyDNCount = 0; //저장되어 있는 Document 패치파일 갯수(다운로드 하지 않음)
    /// <summary>
    /// Number of UnloadUnusedAssets calls so far; each one raises the next cleanup threshold by
    /// 1000 files.
    /// </summary>
    private int refCleanWWWCount = 0;

    private RuntimePlatform runPlatform = RuntimePlatform.Android;
    
    public enum PatchStep : int
    {
        None = 0,
        DownloadFullPatchList = 1,
        DownloadPatchFileReady = 2,
        DownloadRetryWait = 3,
        DownloadPatchFile = 4,
        SuccessWait = 5,
        Success = 6,
        Fail = 7,
    }

    public delegate void CrcAction(CrcAct actKey, int checkTotCount, int checkCurrentCount);
    public enum CrcAct : int
    {
        CrcAct_Start = 0,
        CrcAct_Checking = 1,
        CrcAct_Finish = 2,
    }

    private bool fullCrcMode = false;
    public event CrcAction eventCrc;
    
    public void SetManager( PatchSystemManager manager )
    {
        this.manager = manager;
    }

    /// <summary>
    /// The coroutine changes the step to DownloadFullPatchList before its first yield, so only one
    /// fetch starts per visit to None.
    /// </summary>
    private void UpdateNone()
    {
        StartCoroutine( DownloadFullPatchList() );
    }

    /// <summary>
    /// Returning to None makes the next frame fetch the patch list again.
    /// </summary>
    private void UpdateDownloadRetryWait()
    {
        retryTimer.Update(Time.deltaTime);

        if (retryTimer.isTimeOut() == true)
        {
            patchErrorLog = "download time out !!!";
            ChangePatchStep(PatchStep.Fail);
        }
        else
        {
            if (retryTimer.isNeedRetry() == true)
            {
                retryTimer.PauseTimer();
                ChangePatchStep(PatchStep.None);
            }
        }
    }

    /// <summary>
    /// Update also routes DownloadPatchFileReady here, but it matches neither branch, so that step
    /// just waits for StartPatch.
    /// </summary>
    private void UpdateDownloadPatchFile()
    {
        if (patchStep == PatchStep.DownloadPatchFile)
        {
            int completedCount = 0;
            int checkFileTot = 0;

            foreach (PatchSystemLoader loader in dnLoader)
            {
                if (loader.isDownloadCompleted() == true)
                {
                    if (loader.isDownloadSuccess() == true)
                    {
                        completedCount++;
                    }
                    else
                    {
                        ChangePatchStep(PatchStep.Fail);
                        patchErrorLog = loader.GetPatchErrorLog();

                        break;
                    }
                }
                // The loaders' server counts are summed as overall progress, used for the CRC
                // event and the memory cleanup.
                checkFileTot += loader.GetServerDownloadCount();
            }

            //Crc is running...
            if (fullCrcMode == true && eventCrc != null)
            {
                eventCrc(CrcAct.CrcAct_Checking, totalPatchListCount, checkFileTot);
            }

            // Finishes only when every loader succeeded; completion then starts either the CRC
            // pass or the scheduled load, depending on the mode.
            if (completedCount >= dnLoader.Count)
            {
                if (fullCrcMode == true)
                {
                    MonoSingleton<AssetBundleManager>.Instant.StartCrcAfterLoad();
                }
                else
                {
                    MonoSingleton<AssetBundleManager>.Instant.StartScheduleLoad();
                }
                ChangePatchStep(PatchStep.SuccessWait);
                successWaitTime = 0.0f;
            }

            // Example: with no cleanup yet, 1500 files gives 1500/1000 = 1, so assets are unloaded
            // and the counter becomes 1. After that, 1500/2000 = 0, so the next cleanup waits
            // until 2000 files.
            int memLimitCount = checkFileTot / ((refCleanWWWCount+1) * 1000);

            if (memLimitCount > 0)
            {
                Resources.UnloadUnusedAssets();
                refCleanWWWCount++;
            }
        }
        else if (patchStep == PatchStep.SuccessWait)
        {
            successWaitTime += Time.deltaTime;

            // A two-second pause after completion before Success. In CRC mode the finish event is
            // raised at that moment.
            if (successWaitTime >= 2.0f)
            {
                ChangePatchStep(PatchStep.Success);

                if (fullCrcMode == true && eventCrc != null)
                {
                    eventCrc(CrcAct.CrcAct_Finish, totalPatchListCount, totalPatchListCount);
                }
            }

        }
    }
    
    private void Awake()
    {
        HideInHierarchy();

        retryTimer.RetryWaitTime(0.5f);
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // Steps Success and Fail have no case, so nothing advances until Clear, RetryPatch or
        // CrcStart changes the step.
        switch (patchStep)
        {
            case PatchStep.None:
                UpdateNone();
                break;
            case PatchStep.DownloadFullPatchList:

                fullPatchListTimer += Time.deltaTime;

                // Fail here leaves the request open; the fetch coroutine sees the changed step
                // when it resumes and disposes it.
                if (fullPatchListTimer >= 30.0f)
                {
                    ChangePatchStep(PatchStep.Fail);
                }
                break;

            case PatchStep.DownloadRetryWait:
                UpdateDownloadRetryWait();
                break;
            case PatchStep.DownloadPatchFileReady:
            case PatchStep.DownloadPatchFile:
            case PatchStep.SuccessWait:
                UpdateDownloadPatchFile();
                break;            
        }
    }

    /// <summary>
    /// Entering None resets the list timeout, and every entry into Fail calls the manager's
    /// PatchFail.
    /// </summary>
    private void ChangePatchStep(PatchStep step)
    {
        if (step == PatchStep.None)
        {
            fullPatchListTimer = 0.0f;
        }
        else if (step == PatchStep.Fail)
        {
            if (manager != null)
                manager.PatchFail();
        }

        patchStep = step;
    }

    /// <summary>
    /// Folder name on the server; any platform other than Android or iPhone gets "window".
    /// </summary>
    private string GetPlatformPatchPath()
    {
        if (runPlatform == RuntimePlatform.Android)
        {
            return "android";
        }
        else if (runPlatform == RuntimePlatform.IPhonePlayer ||
                 runPlatform == RuntimePlatform.IPhonePlayer)
        {
            return "ios";
        }
        else
        {
            return "window";
        }
    }

    private string GetFullPatchListUrl()
    {
        		
		// Resulting form: address + "/android/FullPatchList.bytes" + the bundle extension.
		string url = address + "/" + GetPlatformPatchPath() + "/" + fullPatchListName + Configuration.AssetBundleFileExtension;
        return url;
    }    

    /// <summary>
    /// Creates the four loaders on the first call, kept across scene loads, and only clears them
    /// afterwards. Example: six entries go to loaders 0, 1, 2, 3, 0, 1.
    /// </summary>
    private void MakePatchList()
    {
        var patchList = FullPatchList.Instance.GetPatchAtomicDic();

        documentBundleAlreadyDNCount = 0;

        if (dnLoader.Count == 0)
        {
            for (int i = 0; i < MULTI_DN_NUM; ++i)
            {
                PatchSystemLoader loader = AssetObject.CreateComponent<PatchSystemLoader>();

                if (loader != null)
                {
                    DontDestroyOnLoad(loader.gameObject);
                    dnLoader.Add(loader);
                }
            }
        }
        else
        {
            foreach (PatchSystemLoader loader in dnLoader)
            {
                loader.Clear();
            }
        }

        int loaderIndex = 0;

        totalPatchListCount = patchList.Count;
        needDNCount = 0;

        foreach (var item in patchList)
        {
            bool needDN = true;

            // The CRC text is parsed as an unsigned decimal, and text that is not one throws.
            uint crc = uint.Parse(item.Value.crc);
                        
            // Cached bundles outside "document/" are left out entirely. Cached document bundles
            // are still queued, but counted as already downloaded instead of needed.
            if (Caching.IsVersionCached(item.Value.filename, item.Value.ver) == true)
            {
                if (item.Value.filename.Contains("document/") == false)
                {
                    continue;
                }
                else
                {
                    needDN = false;
                    documentBundleAlreadyDNCount++;
                }
            }

            if (needDN == true)
            {
                needDNCount++;
            }
            
            dnLoader[loaderIndex].AddPatchData(item.Value.ver, item.Value.filename, crc);
			
			// Adds the size of every queued entry, cached document bundles included; only Clear
			// resets this total.
			totalDNFileSize += long.Parse(item.Value.size);

            if (++loaderIndex >= dnLoader.Count)
            {
                loaderIndex = 0;
            }
        }

        // Loaders start here only when StartPatch was called before the list arrived.
        if (runPatchDownload == true)
        {
	        foreach (PatchSystemLoader loader in dnLoader)
	        {
	        	loader.StartDownload( address, GetPlatformPatchPath() );

	        }
        }
    }
    
    /// <summary>
    /// Queues every list entry, cached or not, onto loaders that must already exist; with no
    /// loaders, the first index access throws.
    /// </summary>
    private void MakeCrcList()
    {
        var patchList = FullPatchList.Instance.GetPatchAtomicDic();

        int loaderIndex = 0;

        totalPatchListCount = patchList.Count;

        foreach (var item in patchList)
        {            
            uint crc = uint.Parse(item.Value.crc);

            dnLoader[loaderIndex].AddPatchData(item.Value.ver, item.Value.filename, crc);

            if (++loaderIndex >= dnLoader.Count)
            {
                loaderIndex = 0;
            }
        }

        foreach (PatchSystemLoader loader in dnLoader)
        {
            loader.StartDownload(address, GetPlatformPatchPath());

        }
    }

    private IEnumerator DownloadFullPatchList()
    {
        ChangePatchStep( PatchStep.DownloadFullPatchList );

        string url = GetFullPatchListUrl();

        WWW www = new WWW(url);
        // Remembers which request is current, so a later fetch or a step change can invalidate
        // this one.
        wwwPatchList = www;
        yield return www;
        
        // Discards the result when a newer request replaced this one or the step moved on, e.g.
        // after the 30 s timeout or Clear.
        if (wwwPatchList != www || patchStep != PatchStep.DownloadFullPatchList)
        {
            if (wwwPatchList == www)
            {
                wwwPatchList = null;
            }
            www.Dispose();
            yield break;
        }

        if (string.IsNullOrEmpty(wwwPatchList.error) == true)
        {
            wwwPatchList.assetBundle.LoadAll();
            bool parseSuccess = false;
			// The list text comes from the bundle's main TextAsset when the URL ends with the
			// bundle extension, otherwise from the raw response.
			if(url.EndsWith(Configuration.AssetBundleFileExtension))
			{
				wwwPatchList.assetBundle.LoadAll();
				TextAsset XmlAsset = wwwPatchList.assetBundle.mainAsset as TextAsset;
				
				parseSuccess = FullPatchList.Instance.ParseText(XmlAsset.text);
			}
			else
			{
				parseSuccess = FullPatchList.Instance.ParseText(wwwPatchList.text);
			}
			// Passing false releases the bundle data but keeps the assets already loaded from it.
			wwwPatchList.assetBundle.Unload(false);
			
            if (parseSuccess == true)
            {   
                MakePatchList();
                                                
                // Passing through DownloadPatchFileReady lets IsDownloadReady and SkipEx see it
                // before a running patch moves on.
                ChangePatchStep( PatchStep.DownloadPatchFileReady );                

                if (runPatchDownload == true)
                {
                    ChangePatchStep(PatchStep.DownloadPatchFile);
                }
            }
            else
            {
                patchErrorLog = url + wwwPatchList.error;

                ChangePatchStep(PatchStep.Fail);
            }
        }
        else
        {            
            // A network error leads to a retry wait until the retry timer reports a timeout, then
            // to Fail.
            if (retryTimer.isTimeOut() == true)
            {
                ChangePatchStep(PatchStep.Fail);
            }
            else
            {
                retryTimer.ActiveRetryTimer();
                ChangePatchStep(PatchStep.DownloadRetryWait);
            }
        }
                
        // Reached after every handled outcome, so each finished request is disposed exactly here.
        wwwPatchList.Dispose();
        wwwPatchList = null;
    }

    public bool IsDownloadReady()
    {
        return (patchStep == PatchStep.DownloadPatchFileReady);
    }

    /// <summary>
    /// Waits until the list is ready; if StartPatch was never called, it jumps to Success without
    /// downloading.
    /// </summary>
    public void Skip()
    {
        StartCoroutine( SkipEx() );
    }

    public IEnumerator SkipEx()
    {
        while (patchStep != PatchStep.DownloadPatchFileReady)
        {
            yield return null;
        }

        if (runPatchDownload == false)
        {
            ChangePatchStep( PatchStep.Success );
        }
    }

    public void SetAddress(string address, RuntimePlatform runPlatform)
    {
        this.address = address;
        this.runPlatform = runPlatform;
    }    

    /// <summary>
    /// Returning to None makes the next Update fetch the list again; the loaders are cleared but
    /// kept.
    /// </summary>
    public void Clear()
    {
        runPatchDownload = false;
		
        totalPatchListCount = 0;
        needDNCount = 0;
        totalDNFileSize = 0;

        fullCrcMode = false;

        retryTimer.Reset();

        ChangePatchStep(PatchStep.None);
        
        foreach (PatchSystemLoader loader in dnLoader)
        {
            loader.Clear();
        }
    }

    /// <summary>
    /// Called before the list is ready, it sets the flag that lets MakePatchList start the loaders
    /// and skip straight to DownloadPatchFile. It also starts the loaders on every call.
    /// </summary>
    public void StartPatch()
    {
        runPatchDownload = true;

        if (patchStep == PatchStep.DownloadPatchFileReady)
        {
            ChangePatchStep(PatchStep.DownloadPatchFile);
        }
        foreach (PatchSystemLoader loader in dnLoader)
        {
            loader.StartDownload(address, GetPlatformPatchPath());

        }
    }

    /// <summary>
    /// Acts only from Fail. An empty list means the list itself never arrived, so the system starts
    /// again from None; otherwise the loaders retry and polling resumes.
    /// </summary>
    public void RetryPatch()
    {
        if (patchStep == PatchStep.None)
        {
            return;
        }

        if (patchStep != PatchStep.Fail)
        {
            return;
        }

        var patchList = FullPatchList.Instance.GetPatchAtomicDic();

        if (patchList.Count == 0)
        {
            retryTimer.Reset();

            ChangePatchStep(PatchStep.None);
        }
        else
        {
            
            foreach (PatchSystemLoader loader in dnLoader)
            {
                loader.RetryPatch();

            }
            ChangePatchStep(PatchStep.DownloadPatchFile);
        }
    }

    /// <summary>
    /// Clear sets None and this same call moves to DownloadPatchFile, so Update never sees None and
    /// no list fetch starts.
    /// </summary>
    public void CrcStart()
    {
        Clear();

        MonoSingleton<AsyncLoadSystem>.Instant.CrcStart();
        MakeCrcList();

        fullCrcMode = true;
        runPatchDownload = true;

        ChangePatchStep(PatchStep.DownloadPatchFile);

        if (eventCrc != null)
        {
            eventCrc(CrcAct.CrcAct_Start, totalPatchListCount, 0);
        }
    }

    public bool isPatchCompleted()
    {
        return ((patchStep == PatchStep.Success) || (patchStep == PatchStep.Fail)) ? true : false;
    }

    public bool isPatchSuccess()
    {
        return (patchStep == PatchStep.Success) ? true : false;
    }

    public int GetTotalPatchListCount()
    {
        return totalPatchListCount;
    }

    /// <summary>
    /// Example: 100 entries with 30 still remaining across loaders gives 70.
    /// </summary>
    public int GetCurrentDownloadCount()
    {
        int remainCount = 0;
        
        foreach (PatchSystemLoader loader in dnLoader)
        {
            remainCount += loader.GetRemainDownloadCount();
        }

        return (totalPatchListCount - remainCount);
    }

    public int GetCurrentNeedDownloadCount()
    {
        int remainCount = 0;

        foreach (PatchSystemLoader loader in dnLoader)
        {
            remainCount += loader.GetRemainDownloadCount();
        }

        // Loaders hold both needed files and cached document bundles, so both counts are added
        // before subtracting. Example: 10 needed, 2 cached, 5 remaining gives 7.
        int downloadCount = needDNCount + documentBundleAlreadyDNCount - remainCount;

        return downloadCount;        
    }

    public int GetNeedPatchCount()
    {
        return needDNCount;
    }

    public long GetTotalDownloadFileSize()
    {
        return totalDNFileSize;
    }
	
    public string GetPatchErrorLog()
    {
        return patchErrorLog;
    }

    public int GetAssetBundleVersion(string assetBundleName)
    {
        return FullPatchList.Instance.GetPatchAtomicVersion(assetBundleName);
    }

    public PatchBuildInfo GetPatchBuildInfo()
    {
        return FullPatchList.Instance.GetPatchBuildInfo();
    }
}
