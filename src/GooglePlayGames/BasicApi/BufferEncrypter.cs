namespace GooglePlayGames.BasicApi
{
    // <summary> Buffer transformer function.
    //
    // <param name="encrypt">When true, the buffer needs to be encrypted,
    //        otherwise, decrypted.
    // <param name="data">Buffer to encrypt or decrypt.
    // <returns> Buffer containing the transformed data. 
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
