namespace PhoneHome.Lib.Tools
{
    /// <summary>
    /// The character set that ObreNixCryptography encrypts within.
    /// </summary>
    public enum ObreNixTextEncryptionTypes
    {
        Text,
        Code,
        Filename
    }
}
