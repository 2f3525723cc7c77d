/*
 * Evaluates stat formulas stored as slash-separated token strings. Each formula, looked up by
 * index, has its letters A to J replaced by numbers parsed from a caller-supplied constants
 * string, its digit codes 1 to 5 replaced by operators and V replaced by a level. GetValue drives
 * the whole path through shared static lists, so CreateConstantTokens must fill Constants before
 * CreateFormal reads it. FirstCalculate must also fold the multiplicative operators before
 * SecondCalculate folds addition and subtraction. Because the working lists are static, only one
 * evaluation can be in progress at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class AbilityCalculator
{
    //  Formula list
    private static Dictionary<int, string> Formals = new Dictionary<int, string>();
    //  Possible Constants 
    private static List<string> ConstantTokens = new List<string>();
    // Operations Support for the calculator. 
    private static Dictionary<string, string> OperationTokens = new Dictionary<string, string>();
    /// <summary>
    /// Working token list with operands at even positions and operators at odd ones; after GetValue
    /// finishes, it holds the single result.
    /// </summary>
    private static List<string> SelectedFormal = new List<string>();
    private static Dictionary<string, float> Constants = new Dictionary<string, float>();

    /// <summary>
    /// Formulas come from the BS_FORMAL table, so the first use of this class needs Document's
    /// table already loaded; a repeated index in that table makes Add throw here.
    /// </summary>
    static AbilityCalculator()
    {
        ConstantTokens.Add("A");
        ConstantTokens.Add("B");
        ConstantTokens.Add("C");
        ConstantTokens.Add("D");
        ConstantTokens.Add("E");
        ConstantTokens.Add("F");
        ConstantTokens.Add("G");
        ConstantTokens.Add("H");
        ConstantTokens.Add("I");
        ConstantTokens.Add("J");

        OperationTokens.Add("1", "+");
        OperationTokens.Add("2", "-");
        OperationTokens.Add("3", "*");
        OperationTokens.Add("4", "/");
        OperationTokens.Add("5", "^");

        int count = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_FORMAL>();
        for (int i = 0; i < count; i++)
        {
            BS_FORMAL data = MonoSingleton<Document>.Instant.Table.FindData<BS_FORMAL>(i);
            if (data != null)
            {
                Formals.Add(data.index, data.formal);
            }
        }
    }

    //  *, /, ^ Calculating method
    private static void FirstCalculate()
    {
        // Scans odd positions for the first *, / or ^, replaces operand, operator and operand with
        // one result, then restarts from the front; for example, ["2","*","4","+","5"] becomes
        // ["8","+","5"].
        for (int i = 1; i < SelectedFormal.Count; i += 2)
        {
            if (SelectedFormal[i].Equals("*") || SelectedFormal[i].Equals("/") || SelectedFormal[i].Equals("^"))
            {
                float calc = Calculate(SelectedFormal[i], float.Parse(SelectedFormal[i - 1]), float.Parse(SelectedFormal[i + 1]));
                SelectedFormal.RemoveRange(i - 1, 3);
                SelectedFormal.Insert(i - 1, calc.ToString());
                FirstCalculate();
                break;
            }
        }
    }

    //  +, - Calculating method
    private static void SecondCalculate()
    {
        // Runs after FirstCalculate and folds + and - left to right the same way, so ["8","+","5"]
        // ends as ["13"].
        for (int i = 1; i < SelectedFormal.Count; i += 2)
        {
            if (SelectedFormal[i].Equals("+") || SelectedFormal[i].Equals("-"))
            {
                float calc = Calculate(SelectedFormal[i], float.Parse(SelectedFormal[i - 1]), float.Parse(SelectedFormal[i + 1]));
                SelectedFormal.RemoveRange(i - 1, 3);
                SelectedFormal.Insert(i - 1, calc.ToString());
                SecondCalculate();
                break;
            }
        }
    }

    //  Operation calculating processor
    private static float Calculate(string Operation, float Value1, float Value2)
    {
        float Value = 0.0f;
        switch(Operation)
        {
            case "+":
                Value = Value1 + Value2;
                break;
            case "-":
                Value = Value1 - Value2;
                break;
            case "*":
                Value = Value1 * Value2;
                break;
            case "/":
                Value = Value1 / Value2;
                break;
            case "^":
                break;
            default:
                break;
        }
        return Value;
    }

    //  To form the formula and change Constants, Operation, Level to Constants, Operations, Value
    //  Merge it at the end of string list.
    private static void CreateFormal(int FormalIndex, int Level)
    {
        // The formula uses '/' only as a separator, and division is the token 4. For example,
        // "A/3/V/1/B" with A=2, B=5 and level 4 becomes ["2","*","4","+","5"]. A letter without a
        // supplied value, or any unknown token, adds nothing.
        string[] FormalToken = Formals[FormalIndex].Split('/');
        SelectedFormal.Clear();
        for (int i = 0; i < FormalToken.Length; i++)
        {
            //  Selected Constants
            if (ConstantTokens.Contains(FormalToken[i]))
            {
                if (Constants.ContainsKey(FormalToken[i]))
                {
                    SelectedFormal.Add(Constants[FormalToken[i]].ToString());
                }
            }
            //  Selected Operations
            else if (OperationTokens.ContainsKey(FormalToken[i]))
            {
                SelectedFormal.Add(OperationTokens[FormalToken[i]]);
            }
            //  Selected Level
            else
            {
                if(FormalToken[i].Equals("V"))
                {
                    SelectedFormal.Add(Level.ToString());
                }
            }
        }
    }

    //  Make Constants from ConstantsText and Constant Token (A, B, C, etc) becomes to String Data
    private static void CreateConstantTokens(string ConstantsText)
    {
        // Constants are separated by "//" and assigned to letters in order, skipping empty pieces,
        // so "2//5" gives A=2 and B=5. At most ten values fit, one per letter A to J, and each
        // piece must parse as a float.
        string[] RawConstants = ConstantsText.Split(new string[] { "//" }, System.StringSplitOptions.None);
        int ConstantIndex = 0;

        for(int i = 0; i < RawConstants.Length; i++)
        {
            if(RawConstants[i] == string.Empty)
            {
                continue;
            }

            if(RawConstants[i].Length > 0)
            {
                float Value = float.Parse(RawConstants[i]);
                Constants.Add(ConstantTokens[ConstantIndex], Value);
                ConstantIndex++;
            }
        }
    }

    /// <summary>
    /// Returns 0 for index 0 without evaluating, and an index not in Formals throws. The int cast
    /// truncates the float result toward zero, so 7.9 yields 7.
    /// </summary>
    public static int GetValue(int FormalIndex, string ConstantsText, int Level)
    {
        if (FormalIndex != 0)
        {
            if (Formals.ContainsKey(FormalIndex) == false)
            {
                throw new Exception("Invalid formal");
            }

            SelectedFormal.Clear();
            Constants.Clear();

            CreateConstantTokens(ConstantsText);
            CreateFormal(FormalIndex, Level);
            FirstCalculate();
            SecondCalculate();

            float returnValue = float.Parse(SelectedFormal[0]);
            return (int)returnValue;
        }
        return 0;

    }

    /// <summary>
    /// Registers a formula only when the index is free; an existing formula is never replaced.
    /// </summary>
    public static void AddFormal(int Index, string Formal)
    {
        if(Formals.ContainsKey(Index) == false)
        {
            Formals.Add(Index, Formal);
        }
    }
}
