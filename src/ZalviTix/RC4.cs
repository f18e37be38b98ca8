/*
 * Encrypts or decrypts a buffer in place by XOR with an RC4 keystream. Every call rebuilds the
 * state from the key, so each buffer starts at the keystream's beginning and both directions
 * produce the same bytes.
 */
using System.Collections.Generic;

namespace ZalviTix
{
    /// <summary>
    /// RC4加密/解密器。
    /// </summary>
    public class RC4
    {
        private int keylen;
        private List<byte> K = new List<byte>();
        private List<byte> k = new List<byte>();
        private byte[] S = new byte[256];
        private byte[] T = new byte[256];
        public RC4()
        {
        }

        /// <summary>
        /// initial reads K[i % keylen], so the key must be non-empty before encrypting.
        /// </summary>
        public void initkey(byte[] key)
        {
            keylen = key.Length;
            for (int i = 0 ; i < keylen ; i++)
            {
                K.Add(key[i]);
            }
        }

        /// <summary>
        /// len must not exceed buff.Length; bytes past len stay unchanged.
        /// </summary>
        public void encryption(byte[] buff, int len)
        {
            this.keyStream(len);
            for (int i = 0; i < len; i++)
            {
                buff[i] = (byte)(buff[i] ^ k[i]);
            }			
        }

        public void decryption(byte[] buff, int len)
        {		
            this.keyStream(len);
            for (int i = 0; i < len; i++)
            {
                buff[i] = (byte)(k[i] ^ buff[i]);
            }
        }

        private void initial()
        {
            for (int i = 0; i < 256; i++)
            {
                S[i] = (byte)i;
                T[i] = K[i % keylen];
            }
        }

        private void rangeS()
        {
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + S[i] + T[i]) % 256;
                // These three wrapping byte steps exchange S[i] and S[j] when the indices differ:
                // for 10 and 20 they give 30, then 10, then 20.
                S[i] = (byte)(S[i] + S[j]);
                S[j] = (byte)(S[i] - S[j]);
                S[i] = (byte)(S[i] - S[j]);
            }
        }

        private void keyStream(int len)
        {
            k.Clear();  // each call's stream starts at k[0]; old bytes left here would be reused
            initial();
            rangeS();

            int i = 0, j = 0;
            while (len-- != 0)
            {
                i = (i + 1) % 256;
                j = (j + S[i]) % 256;
                //swap
                S[i] = (byte)(S[i] + S[j]);
                S[j] = (byte)(S[i] - S[j]);
                S[i] = (byte)(S[i] - S[j]);

                // Each output byte is S at (S[i] + S[j]) mod 256, computed in int so the sum does
                // not wrap before the modulo.
                int ft = (S[i] + S[j]) % 256;
                k.Add(S[ft]);
            }
        }
    }

}
