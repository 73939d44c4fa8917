/*
 * Holds a fixed table of labelled key strings, helpers that write, read and delete string values
 * under the current user's registry hive, and a helper that turns text into a lowercase hex
 * SHA-256 digest. The methods share no state with each other or with the table, so callers combine
 * them in whatever order they need. Every registry path is relative to the current user's hive, so
 * values written on one Windows account are not seen from another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace GrabMeViewer
{
    class LicenseActivation
    {
        /// <summary>
        /// The table is public and mutable, and only the constructor fills it; keys must stay
        /// unique because Dictionary.Add throws ArgumentException on a repeated key.
        /// </summary>
        public Dictionary<string, string> keyList = new Dictionary<string, string>();

        /// <summary>
        /// Adds 34 entries, each value being the letter A followed by 64 lowercase hex characters,
        /// the same length as a string returned by ComputeSha256Hash; a duplicated label here would
        /// make construction itself throw.
        /// </summary>
        public LicenseActivation()
        {
            keyList.Add("Genesis 3:15", "Ae5200e6ef405e5de2299590e0f05ff5a10c383ecda71e23a51828d56d0a8691c");
            keyList.Add("Revelation 21:3, 4", "A830f5fd4e0a016bdc4093a78ff41507042d96239e853a1a0eb1dc83c0f3dfdf4");
            keyList.Add("2 Timothy 3:16", "Acf3318b2776640386f9fda68e80b65a0fb691abf15eac93654cbc1a4a22f3480");
            keyList.Add("1 John 4:8", "A50b73b44a676fea41d6281b3fbd48cf7cff8ecebfc236d9255c237a0132b78a8");
            keyList.Add("1 Corinthians 8:5", "Aa7b246d334e1e27ec81e85610a47f3893e5cbbde8921ce37400cceec4cfe01dc");
            keyList.Add("Psalm 37:9, 10", "A51c94db93c7ab171f8de532d45d37cc30b64e8062529d959e9d982e1d20fda53");
            keyList.Add("Ecclesiastes 2:24", "A386db2c669096fcfae92fafe73b673ce48212a201c5b9298eac8dbab23399b3a");
            keyList.Add("Proverbs 13:4", "A3364ee63592994bfdff5ee1178c0dd755ee8caf978572fd75fa9a2255652ecfc");
            keyList.Add("Proverbs 31:28", "Ae1384b039ca89712a9155c2517b6404730b59b96af729a78ff0ff6e96092b2cd");
            keyList.Add("Proverbs 15:15", "A074c95b8a5b83f77182330a514e98feebf0427065ea4c86ba92f38bb4a88aa65");
            keyList.Add("Colossians 4:6", "A98bfacaf55cbf1588516aeb44fb037669b293bc5d891912c442419341283ac18");
            keyList.Add("Proverbs 20:21", "Ac97bb61515ead4820dea0f3000defc6de54adb82670a66aac0d5a06a3349a12f");
            keyList.Add("1 Timothy 6:9", "Af1c78ddb5a0e7c2e8388ec59bbc42e562890fce2c96b0850756a7c5d82ac00e1");
            keyList.Add("Matthew 6:14", "A4ca797440d4b111b63c1045586050c0fa25c3140121dc84cc106b5cb658c3868");
            keyList.Add("Colossians 3:13", "Aa83bc3863c013b4449c0d2dff354758eb6aa4bb6293b2111ff1f04fa94d0c8c2");
            keyList.Add("Proverbs 3:27", "A78b8920514003bc95f4ded05f6def1479a0a0f52a08c7f1b428a90dd1c9e0a91");
            keyList.Add("Matthew 6:3", "A215ee6f5bb2b90f48000e54ad13b471f3948f2b6f29caabbb2a818351360131d");
            keyList.Add("Acts 20:35", "A412d545e2eea302f9c555d5ab3cfe8c7f14111ff379c8115d4b318e261dbbc21");
            keyList.Add("Ephesians 5:16", "Ad0cb1010ed22b1aceee40817892703fd4e5243f0b6e451ad376ab939c74b4364");
            keyList.Add("Ecclesiastes 3:12", "Add7ee2d87be768753f1ade51675442cf251de8ebb251245a514baa4d0ab2cb7d");
            keyList.Add("1 Peter 4:8", "A2c49ae9dd39210b3f6741aeb50ac1ac52f5db4f50c9ef01a93c2ceb4519ba91f");
            keyList.Add("Proverbs 19:11", "Aaa2128011385367d96ae7eefa02f797a87593f060420089d986b4513b6a2736e");
            keyList.Add("Romans 6:23", "Aa595ef0837046a1d2720ab9a70537aac1cc4f1067eecf2d827ae83ab3445f56d");
            keyList.Add("Ecclesiastes 4:9", "A2f674d65237afe10af7c86b9fbc7d4144940b4974506dcbfe41c8dbf3946222a");
            keyList.Add("Colossians 4:2", "Aa54e64d9bb053cb30e130df74abe22b6853d3de6addb96ba986917cb9b46de11");
            keyList.Add("1 Thessalonians 5:17, 18", "A98c9f05394ce8421637934f188e14b284b41458103f7a8224f6c884328ae2169");
            keyList.Add("Ecclesiastes 7:1", "A8a9d29586173b2334be69448723e608512502c4dd243aa394796a446c2d29998");
            keyList.Add("Proverbs 12:25", "A8518638e460be6def618abf5263cf9e4b967cd511ead4a0160945f3229b277e2");
            keyList.Add("Proverbs 2:11", "Af8ad2ab1a2d3cf4530b17dbac91040fe8d25ba198bbac1c0e496e708901708b1");
            keyList.Add("Proverbs 5:2", "A6f4f4c6bff95334cf04e13269c604d1302f8a426df9dca5048faf7e1e2509478");
            keyList.Add("Matthew 6:22", "Acb85f2414a186155516cd4a1b6da9a2146ab17951defa5a714ecda5fb1ff8594");
            keyList.Add("Matthew 10:39", "Ac4cc0dfaca7da5ac8f48269ff44c047307827cfa4715f65c095d8d957c3e23a6");
            keyList.Add("Matthew 5:5", "Ab5a14b2dac2d294fbee335c74a383c243640588d5385b80eda16b9b3d8547dbb");
            keyList.Add("1 John 5:19", "Aec6984c5538167b58043483cd7fd3242d3b8c6a5df9563e3f72dd687e3018765");
        }

        /// <summary>
        /// The catch takes any exception, not only a missing subkey: a subkey that still has child
        /// subkeys, or one the user may not delete, also returns false, so false does not prove the
        /// key was absent.
        /// </summary>
        public bool DeleteKey(string KeyName)
        {
            try
            {
                Registry.CurrentUser.DeleteSubKey(KeyName);
                return true;
            }
            catch (Exception)
            {
                return false;// Key not exist.
            }
        }

        /// <summary>
        /// Returns an empty string both when the subkey is missing and when the value name is
        /// absent, since Convert.ToString of null gives an empty string; non-string registry
        /// values, such as a DWORD, come back in their ToString form.
        /// </summary>
        public string ReadSubKeyValue(string subKey, string key)
        {
            string value = string.Empty;
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (rk != null)
                {
                    value = Convert.ToString(rk.GetValue(key));
                    rk.Close();
                }
            }
            return value;
        }

        /// <summary>
        /// CreateSubKey opens the subkey if it exists or creates it with any missing parents, so
        /// this overwrites an existing value of the same name; passing a string stores it as a
        /// registry string value.
        /// </summary>
        public void CreateSubKeyValue(string subKey,string key,string value)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(subKey))

            {
                rk.SetValue(key, value);
                rk.Close();
            }
        } 

        /// <summary>
        /// Hashes the UTF-8 bytes of the input, so the same text always yields the same digest and
        /// non-ASCII characters hash as their multi-byte encodings; a null input throws from
        /// GetBytes.
        /// </summary>
        public string ComputeSha256Hash(string rawData)
        {
            // Create a SHA256   
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // ComputeHash - returns byte array  
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));

                // Convert byte array to a string   
                StringBuilder builder = new StringBuilder();
                // SHA-256 gives 32 bytes, and each becomes exactly two lowercase hex digits, so
                // the result is always 64 characters; for example byte 10 becomes "0a" and byte
                // 255 becomes "ff".
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
