using System;
using System.Text;
using System.Security.Cryptography;
namespace Mosques
{
    /// <summary>
    /// Wraps one shared static generator; every instance method reads the static field, so creating
    /// a second instance replaces it for all callers.
    /// </summary>
    class CryptoRandom: RandomNumberGenerator
    {
        static RandomNumberGenerator r;
        public CryptoRandom()
        {// warning: use only one instance of this class. Don't dispose!
            r = RandomNumberGenerator.Create();

        }
        public override void GetBytes(byte[] buffer)
        {
            r.GetBytes(buffer);
        }
        public double NextDouble()
        {// Warning: faster implementations are available using bit fiddling
          byte[] buf=new byte[4]  ;
          r.GetBytes(buf);
          // Divides by 2^32, so the result lies in 0 up to but not including 1.
          return BitConverter.ToUInt32(buf,0) / ((double)UInt32.MaxValue + 1);
        }
        public int Next(int minValue, int maxValue)
        {
         if (minValue == maxValue) maxValue = minValue+1 ;
         // Scales by (max - min) and truncates, so results span min..max-1, each equally likely;
         // e.g. Next(0,5) gives 0..4.
         return (int)( NextDouble() * (maxValue - minValue) ) + minValue;
        }
        public int Next()
        {
         return Next(0, int.MaxValue);
        }

        public int Next(int maxValue)
        {
         if (maxValue == 0) maxValue=1 ;
         return Next(0, maxValue );
        }
        // https://objectmix.com/dotnet/581809-crypto-randomnumbergenerator-get-nonzerobytes.html
        public override void GetNonZeroBytes(byte[] data)
        {  
            r.GetNonZeroBytes(data);   
                
        }

    }
     
}
