/*
 * Declares an empty class with no members; only a cryptography namespace is imported.
 */
using System.Security.Cryptography;

public class UpdatePatchList 
{
}
