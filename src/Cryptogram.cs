using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

/// <summary>
/// 데이터를 암호화 해주는 클래스
/// 이 클래스를 이용하여 암호화된 데이터는
/// 비휘발성 이므로 동일 개체의 재사용이 불가능함
/// 데이터를 가져오려면 유지하고 있는 개체를 재사용해야함
/// </summary>
public class Cryptogram
{
    /// <summary>
    /// Ciphertext of the one value given to the constructor. It is only readable with this
    /// instance's own key and IV.
    /// </summary>
    private byte[]                 m_Data  = null;
    /// <summary>
    /// Each instance owns its own key and IV, so a value can only be read back through the same
    /// object that stored it.
    /// </summary>
    private RijndaelManaged        m_Crypt = new RijndaelManaged();

    /// <summary>
    /// 이 생성자로 생성된 개체는
    /// 복호화에서 오류가남
    /// </summary>
    public Cryptogram()
    {
        // There is nothing to encrypt without a value, so construction without one is rejected
        // outright.
        throw new Exception("Invalid data!!!");
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(char Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(short Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(float Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(int Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(long Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(double Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(byte Value)
    {
        // A byte is widened to short and stored as 2 bytes, so GetValue(ref byte) can rebuild a
        // buffer of the same size.
        byte[] Data = BitConverter.GetBytes((short)Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(uint Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(ulong Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        SaveData(Data);
    }

    /// <summary>
    /// 이 생성자로 생성되어 복호화에 성공하려면
    /// 동일 개체로 복호화 해야함
    /// </summary>
    public Cryptogram(byte[] Data)
    {
        SaveData(Data);
    }

    /// <summary>
    /// 데이터를 암호화 후 개체내부에 데이터를 보관함
    /// </summary>
    private void SaveData(byte[] Data)
    {
        // A fresh random key and IV are made per stored value. Nothing else holds them, so losing
        // this object loses the value.
        m_Crypt.GenerateKey();
        m_Crypt.GenerateIV();

        // Encrypt pads the plaintext to whole blocks. An 8-byte long, for example, becomes one
        // 16-byte block under the default 128-bit block size.
        byte[] TempData = Encrypt(Data);

        m_Data = new byte[TempData.Length];
        Buffer.BlockCopy(TempData, 0, m_Data, 0, m_Data.Length);
    }

    /// <summary>
    /// 데이터 암호화
    /// </summary>
    private byte[] Encrypt(byte[] Data)
    {
        MemoryStream MemoryStream = new MemoryStream();
        ICryptoTransform Encryptor = m_Crypt.CreateEncryptor();
        CryptoStream CryptoStream = new CryptoStream(MemoryStream, Encryptor, CryptoStreamMode.Write);

        CryptoStream.Write(Data, 0, Data.Length);
        // FlushFinalBlock writes the padded last block. Without it the ciphertext would be short
        // and decryption would fail.
        CryptoStream.FlushFinalBlock();

        return MemoryStream.ToArray();
    }

    /// <summary>
    /// 데이터 복호화
    /// </summary>
    private void Decrypt(byte[] Data)
    {
        // The stream wraps the caller's array with a fixed size, so the decrypted plaintext is
        // written back over Data in place. Data must be exactly as long as the stored plaintext.
        MemoryStream MemoryStream = new MemoryStream(Data);
        ICryptoTransform Encryptor = m_Crypt.CreateDecryptor();
        CryptoStream CryptoStream = new CryptoStream(MemoryStream, Encryptor, CryptoStreamMode.Write);

        // The stored ciphertext goes in and the plaintext comes out into Data. This is how the
        // GetValue overloads receive the result.
        CryptoStream.Write(m_Data, 0, m_Data.Length);
        // Padding is checked and stripped here. A key mismatch or wrong buffer size raises a
        // cryptographic or stream exception.
        CryptoStream.FlushFinalBlock();
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref char Value)
    {
        // The incoming value only sets the buffer size. Its contents are overwritten by the
        // decrypted bytes, so the caller must pass the same type that was stored.
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToChar(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref short Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToInt16(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref int Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToInt32(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref long Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToInt64(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref double Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToDouble(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref byte Value)
    {
        // The buffer is 2 bytes to match the short-widened form the byte constructor stores.
        byte[] Data = BitConverter.GetBytes((short)Value);
        Decrypt(Data);
        Value = (byte)BitConverter.ToInt16(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref ushort Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToUInt16(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref uint Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToUInt32(Data, 0);
    }

    /// <summary>
    /// 보관하고 있는 데이터 형식과 같은 형식의
    /// 개체를 생성하여 함수에 인자로 넘겨줌
    /// </summary>
    public void GetValue(ref ulong Value)
    {
        byte[] Data = BitConverter.GetBytes(Value);
        Decrypt(Data);
        Value = BitConverter.ToUInt64(Data, 0);
    }
}
