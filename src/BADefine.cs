using UnityEngine;

// Resource 폴더 검색 기준
public class BADefine
{
    // 설정 파일 이름
    public const string configFilename = "ABConfig.bytes";
    /// <summary>
    /// Names of the text files the build tool writes its logs to.
    /// </summary>
    public const string svnLogFilename = "log.txt";
    public const string errorLogFilename = "ErrorLog.txt";
    public const string assetBuildErrorLogFilename = "AssetBuildErrorLog.txt";

    // 설정 파일 setting value key
    // 최상위 Resource 폴더
    public const string keyResRootDir = "UNITY_RESOURCE_ROOT_DIRECTORY";
    // 설정 파일 setting value key
    // AB를 만드는 파일들의 경로 ( seperate key )
    public const string keyResContainDir = "UNITY_RESOURCE_CONTAIN_DIRECTORY";
    // 설정 파일 setting value key
    // AB에 src하나만 추가하는 폴더들의 이름
    public const string keyResContainFolder = "UNITY_RESOURCE_CONTAIN_FOLDER_KEY";
    // 설정 파일 setting value key
    // dependency file을 만드는 파일들의 경로 ( seperate key )
    public const string keyResContainDependencyDir = "UNITY_RESOURCE_CONTAIN_DEPENDENCY_DIRECTORY";
    // 설정 파일 setting value key
    // AB에 src하나만 추가하는 폴더들의 이름
    public const string keyResContainDependencyFolder = "UNITY_RESOURCE_CONTAIN_DEPENDENCY_FOLDER_KEY";
    // 설정 파일 setting value key
    // AB 에 제외하는 파일들의 이름
    public const string keyResExceptFile = "UNITY_RESOURCE_EXCEPT_FILE_KEY";

    // 예약 파일들
    // AB file 정보
    public const string keyAssetBundleMakeFile = "ASSETBUNDLE_MAKE_FILENAME";
    // file version control
    public const string keyFullPatchListFile = "FULL_PATCH_LIST_FILENAME";
    public const string keyUpdatePatchListFile = "UPDATE_PATCH_LIST_FILENAME";

    /// <summary>
    /// Versions start at 1 because the loaders treat a version of 0 or less as absent and skip that
    /// file.
    /// </summary>
    public const int initVerValue = 1;

    // ver file 상수 값들
    public const string keyPatchFileVer = "VER";
    /// <summary>
    /// Field keys written for each entry of a patch list version file.
    /// </summary>
    public const string keyPatchFilename = "FILENAME";
    public const string keyRevision = "REVISION";
    public const string keyCrc = "CRC";
    public const string keySize = "SIZE";
    public const string keyBuildInfo = "BUILD_INFO";

    // gui depdency key
    public const string keyDependencyGUI = "gui";
    /// <summary>
    /// Shared GUI texture bundles live in this folder under gui, and their file names carry the de_
    /// prefix.
    /// </summary>
    public const string keyDependencyGUIPath = "gui/dependencies";
    public const string keyDependencyFolder = "dependencies";
    public const string keyDependencyFilePrefix = "de_";
}
