/*
 * Collects build log lines in memory and writes them to a text file, through a singleton created
 * on first access. LogStart resets the lines and both counters and writes a header with the time;
 * LogError and LogWaring add prefixed lines and count them; LogEnd adds a footer with the time and
 * both counts. PrintFile writes everything collected, so it belongs after LogEnd.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System;
using System.IO;

// log str을 텍스트 파일로 출력해주는 클래스
internal class ErrorLog
{
    private static ErrorLog instance = null;
    public static ErrorLog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ErrorLog();
            }
            return instance;
        }
    }

    // log 페이지
    List<string> listLog = new List<string>();
    // Error한 count
    int nErrorLogCount = 0;
    // waring 한 count
    int nWarningLogCount = 0;

    // log 초기화
    private void Clear()
    {
        nErrorLogCount = 0;
        nWarningLogCount = 0;
        listLog.Clear();
    }
    // 시간 추가
    private void AddTime()
    {
        // Local time in the current culture's default format.
        string str = DateTime.Now.ToString();
        listLog.Add(str);
    }
    // 줄바꿈 추가
    private void AddNewLine()
    {
        // The break is an entry of its own, and WriteAllLines adds another terminator after it,
        // giving blank space between blocks.
        listLog.Add("\r\n");
    }

    // 시작 log 추가
    public void LogStart()
    {
        Clear();

        listLog.Add("========== Build Start ==========");
        AddTime();
        AddNewLine();
    }

    // 끝 log 추가
    public void LogEnd()
    {
        AddNewLine();

        listLog.Add("========== Build End ==========");
        AddTime();
        listLog.Add("Warnig log count : " + nWarningLogCount.ToString());
        listLog.Add("Error log count : " + nErrorLogCount.ToString());
    }
    // error log 추가
    public void LogError(string log)
    {
        string sLog = "Error : " + log;
        listLog.Add(sLog);

        ++nErrorLogCount;
    }
    // waring log 추가
    public void LogWaring(string log)
    {
        string sLog = "Warning : " + log;
        listLog.Add(sLog);

        ++nWarningLogCount;
    }
    // 텍스트 파일 작성
    public void PrintFile(string logFilename)
    {
        string[] strArray = listLog.ToArray();
        // Overwrites any existing file with the same name.
        System.IO.File.WriteAllLines(logFilename, strArray);
    }

}
