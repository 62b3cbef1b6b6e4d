using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The game's one cipher. Saves in PlayerPrefs (keys and values) and everything sent to the server
/// go through it: AES-256 in CBC mode with PKCS7 padding, UTF-8 text in, Base64 text out.
/// </summary>
public static class Encryptor
{
    /// <summary>
    /// Key and IV are fixed, so the same text always gives the same cipher text. That is needed,
    /// since encrypted names are used as PlayerPrefs keys and must be found again.
    /// </summary>
    static readonly byte[] Key = Encoding.UTF8.GetBytes("r7Kq2VxW9mZp4TcL8nHs3JdF6gYb1QeA");
    static readonly byte[] IV = Encoding.UTF8.GetBytes("M5tPw8Rz2XkN7vCj");

    /// <summary>
    /// Strict decoder: bytes that are not valid UTF-8 throw instead of becoming '?'.
    /// </summary>
    static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);

    /// <summary>
    /// Encrypts the text. The empty text still gives one padded block, so Decrypt(Encrypt("")) is
    /// "".
    /// </summary>
    public static string Encrypt(this string Text)
    {
        byte[] plain = Encoding.UTF8.GetBytes(Text);
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV))
        {
            byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            return Convert.ToBase64String(cipher);
        }
    }

    /// <summary>
    /// Reverses Encrypt. Text not made by Encrypt throws (bad Base64, a length that is not whole
    /// blocks, bad padding or bytes that are not UTF-8), and callers such as ExtensionType.Load
    /// catch that.
    /// </summary>
    public static string Decrypt(this string Text)
    {
        byte[] cipher = Convert.FromBase64String(Text);
        // No cipher text at all would decrypt to "" without a complaint.
        if (cipher.Length == 0)
            throw new CryptographicException("Not a text made by Encryptor.");
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
        {
            byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
            return StrictUtf8.GetString(plain);
        }
    }

    /// <summary>
    /// One-way form of a text (the site password sent as p in the query string): the SHA-256
    /// hash of its UTF-8 bytes in lower-case hex, so it is safe in a URL as it is.
    /// </summary>
    public static string Encode(string Text)
    {
        using (SHA256 sha = SHA256.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Text));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
