/*
 * Carries one bet record as auto-properties: bill number, player and user names, bet time, bet,
 * valid and net amounts as float, string type codes, a flag and two short codes, and the bet
 * content.
 */
using System;
namespace Model
{
    public class GetApiData
    {
        public int Id
        {
            get; set;
        }

        public string BillNo
        {
            get; set;
        }

        public string PlayerName
        {
            get; set;
        }

        /// <summary>
        /// Float amounts keep about seven significant digits, so sums of many records can drift by
        /// small fractions.
        /// </summary>
        public float NetAmount
        {
            get; set;
        }

        public DateTime BetTime
        {
            get; set;
        }

        public string GameType
        {
            get; set;
        }

        public float BetAmount
        {
            get; set;
        }
        public float ValidBetAmount
        {
            get; set;
        }

        public string PlatformType
        {
            get; set;
        }

        public string UserName
        {
            get; set;
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        public bool ReFlag
        {
            get; set;
        }

        /// <summary>
        /// Game and ReGameType are 16-bit numbers kept apart from the string GameType and
        /// PlatformType.
        /// </summary>
        public short Game
        {
            get; set;
        }
        public short ReGameType
        {
            get; set;
        }
        public string BetContent
        {
            get; set;
        }
    }
}
