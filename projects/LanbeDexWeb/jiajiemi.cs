/*
 * DES-encrypts strings into uppercase hex and decrypts that hex back, with the key and IV passed
 * on each call. Plain text becomes bytes through Encoding.Default on both sides, so a round trip
 * needs the same default code page. users.isUserWithCookie calls Encrypt with sKey and sLV and
 * compares the hex with a cookie value.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class jiajiemi
{
	public jiajiemi()
	{
	}

    public static string sKey = "KEY1HERE";
    public static string sLV = "IV01HERE";
    public static string sKey2 = "KEY2HERE";
    public static string sLV2 = "IV02HERE";
    public static string gg1 = "";
    public static string Encrypt(string pToEncrypt, string sKey, string sLV)
    { //DES加密
        DESCryptoServiceProvider des = new DESCryptoServiceProvider(); //把字符串放到byte数组中 
        byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
        // DES needs an 8-byte key and IV, so sKey and sLV must be exactly 8 ASCII characters or
        // the assignment throws.
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        des.IV = ASCIIEncoding.ASCII.GetBytes(sLV);
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        // FlushFinalBlock writes the padded last block; output is a whole number of 8-byte blocks,
        // so 5 input bytes give 16 hex digits and 8 give 32.
        cs.FlushFinalBlock();
        StringBuilder ret = new StringBuilder();
        foreach (byte b in ms.ToArray())
        {
            ret.AppendFormat("{0:X2}", b); 
        } 
        ret.ToString();
        return ret.ToString();
    }
     
    public static string Decrypt(string pToDecrypt, string sKey, string sLV)
    { //DES解密
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // Each pair of hex digits becomes one byte; an odd last character is ignored, a non-hex
        // pair makes Convert.ToInt32 throw, and a wrong key or altered text fails on padding at
        // FlushFinalBlock.
        byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
        for (int x = 0; x < pToDecrypt.Length / 2; x++)//每两个十六进制字符转为一个字节
        {
            int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
            inputByteArray[x] = (byte)i;
        }
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        des.IV = ASCIIEncoding.ASCII.GetBytes(sLV);
        MemoryStream ms = new MemoryStream();
         CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        cs.FlushFinalBlock();
        StringBuilder ret = new StringBuilder();
        return
         System.Text.Encoding.Default.GetString(ms.ToArray());
    } 
}

//同一个类的另一个名字
public class CryptoHelper : jiajiemi { }
