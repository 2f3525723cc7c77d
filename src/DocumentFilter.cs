/*
 * Loads per-language blocked nickname and chat word lists and masks matches with random symbols.
 * Start queues both text files with the asset loader and waits for loading. It then parses each
 * list into a dictionary mapping a word to the function that replaces it, and finally signals
 * Ready. The public methods walk these dictionaries and apply every entry whose word occurs in the
 * text, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public sealed class DocumentFilter : AsyncMonoBehaviour
{
    private Dictionary<string, Process> nameFiltering = new Dictionary<string, Process>();
    private Dictionary<string, Process> messageFiltering = new Dictionary<string, Process>();

    /// <summary>
    /// Case-insensitive substring test that returns true as soon as any blocked name occurs
    /// anywhere in the text, so "XbadX" matches the entry "bad".
    /// </summary>
    public bool NameFilterCheck(string text)
    {
        foreach (var filter in nameFiltering)
        {
            var lower = text.ToLower();
            if (lower.Contains(filter.Key.ToLower()))
            {
                return true;
            }
        }
       
        return false;
    }

    /// <summary>
    /// Each match passes the lowercased text to its function, so once any word matches, the
    /// returned string is entirely lowercase; text with no match comes back unchanged.
    /// </summary>
    public string NameFiltering(string text)
    {
        foreach (var filter in nameFiltering)
        {
            var lower = text.ToLower();
            if (lower.Contains(filter.Key.ToLower()))
            {
                text = filter.Value(lower, filter.Key.ToLower());
            }
        }
        return text;
    }

    public string MessageFiltering(string text)
    {
        foreach (var filter in messageFiltering)
        {
            var lower = text.ToLower();
            if (lower.Contains(filter.Key.ToLower()))
            {
                text = filter.Value(lower, filter.Key.ToLower());
            }
        }
        return text;
    }

    System.Collections.IEnumerator Start()
    {
        var language = ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage();

        var blockNickPath = "Language/Blocknick_" + language + ".txt";
        var blockChatPath = "Language/Blockchat_" + language + ".txt";

        MonoSingleton<AssetLoader>.Instant.AddLoadList(blockNickPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(blockChatPath);
        MonoSingleton<AssetLoader>.Instant.StartLoading();
        while (MonoSingleton<AssetLoader>.Instant.IsLoading())
        {
            yield return null;
        }

        // Splitting on both " = " and line breaks turns "a = b\r\nc = d" into a, b, c, d, so the
        // odd indices read below are the words after each equals sign; a line without exactly one
        // " = " shifts this pairing for all later lines.
        string[] filtering =
        {
            " = ",
            "\r\n"
        };

        //  Nickname Filtering
        {
            var textFile = LoadTextFile(blockNickPath);
            if (string.IsNullOrEmpty(textFile) == false)
            {
                var textArray = textFile.Split(filtering, StringSplitOptions.None);
                for (int i = 1; i < textArray.Length; i += 2)
                {
                    if (i < textArray.Length && string.IsNullOrEmpty(textArray[i]) == false)
                    {
                        var text = textArray[i].Trim();
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        if (nameFiltering.ContainsKey(text))
                        {
                            continue;
                        }
                        // Binds the two-argument NameFiltering overload, the one that matches the
                        // Process delegate.
                        nameFiltering.Add(text, NameFiltering);
                    }
                }
            }
        }

        // Registered before the chat list is read, so a "[" entry in that list is skipped as a
        // duplicate.
        messageFiltering.Add("[", ColorTagFiltering);

        //  Message Filtering
        {
            var textFile = LoadTextFile(blockChatPath);
            if (string.IsNullOrEmpty(textFile) == false)
            {
                var textArray = textFile.Split(filtering, StringSplitOptions.None);
                for (int i = 1; i < textArray.Length; i += 2)
                {
                    if (i < textArray.Length && string.IsNullOrEmpty(textArray[i]) == false)
                    {
                        var text = textArray[i].Trim();
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        if (messageFiltering.ContainsKey(text))
                        {
                            continue;
                        }
                        messageFiltering.Add(text, SlangFiltering);
                    }
                }
            }
        }

        Ready();
    }

    private string ColorTagFiltering(string text, string word)
    {
        // Removes only the first tag. When the "]" after the first "[" sits seven characters
        // later, as in "[abcdef]hi[-]", those eight characters go and every "[-]" is then
        // stripped, leaving "hi". With no closing bracket, k is negative and the text is returned
        // as is.
        var i = text.IndexOf(word);
        var j = text.IndexOf("]", i);
        var k = j - i;
        if(k == 7)
        {
            text = text.Remove(i, k + 1);
            return text.Replace("[-]", null);
        }
        return text;
    }

    private string SlangFiltering(string text, string word)
    {
        // Range with int bounds returns 0 or 1, so one symbol is picked per call and used for
        // every occurrence of the word.
        var slang = UnityEngine.Random.Range(0, 2) == 0 ? "♡" : "♥";
        return text.Replace(word, slang);
    }

    private string NameFiltering(string text, string word)
    {
        var slang = UnityEngine.Random.Range(0, 2) == 0 ? "☆" : "★";
        return text.Replace(word, slang);
    }

    /// <summary>
    /// Returns null when the asset is missing or reading fails; Start then treats that list as
    /// empty.
    /// </summary>
    private string LoadTextFile(string path)
    {
        var textasset = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as TextAsset;
        if (textasset != null)
        {
            string text = null;

            try
            {
                var memoryStream = new MemoryStream(textasset.bytes);
                var streamReader = new StreamReader(memoryStream);
                text = streamReader.ReadToEnd();
            }
            catch (Exception)
            {
            }

            return text;
        }
        return null;
    }

    private delegate string Process(string text, string word);
}
