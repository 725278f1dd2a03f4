/*
 * Serves a fixed table of text entries from one byte array and decodes each entry only when it is
 * first requested, then keeps the result. Every public accessor carries a slot index, a byte
 * offset and a byte length. It returns the string already held in DecodedStrings for that slot,
 * or, while that entry is still null, calls Decode, which converts the byte range with UTF-8 and
 * stores the result. The static constructor fills both arrays, and the runtime runs it before any
 * accessor can touch them. Slices sit back to back in source order: each accessor's offset equals
 * the previous accessor's offset plus its length, while slot indexes may skip numbers.
 */
using System.Runtime.InteropServices;
using System.Text;
namespace Localization
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Holds the bytes of every entry back to back, and accessors reach them only through the
        /// fixed offset and length they carry. Any edit to the content must keep each slice at the
        /// same position and size, or else every later offset must be changed by hand. The field is
        /// internal and writable, so replacing it after some slots were decoded leaves those cached
        /// strings unchanged.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// Holds one cache entry per slot index, and an entry stays null until that slot is first
        /// decoded. An accessor for index k reads DecodedStrings[k] and passes k to Decode, which
        /// writes the same entry. The array therefore has to be long enough for the highest index
        /// in use, 3386.
        /// </summary>
        internal static string[] DecodedStrings;
        /// <summary>
        /// Builds the text of one slot and caches it. The index, offset and length must come from
        /// the same accessor, because Decode does not check that the bytes it reads belong to the
        /// entry it writes. With no lock, two threads that miss the same slot at once can both
        /// decode it; each stores an equal string and the later write wins.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // Lengths count bytes, not characters. Because EncodedBytes is built with ASCII, each
            // byte decodes to one character, so a 7-byte slice gives a 7-character string.
            // GetString throws if the offset or length is negative or if offset plus length runs
            // past the end of the array; in that case nothing is stored and the next call tries
            // again. A length of 0 returns an empty string.
            string value = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            // Storing the result before returning it is what makes the ?? test in the accessors
            // skip decoding on later calls. An empty string is not null, so it counts as cached as
            // well.
            DecodedStrings[index] = value;
            // Returns the instance just stored, so the first call and later calls on one thread
            // get the same reference.
            return value;
        }
        /// <summary>
        /// Slot 0 reads bytes 0 through 6, seven bytes, so the first call returns a 7-character
        /// string and stores it in DecodedStrings[0] for later calls.
        /// </summary>
        public static string CachedString0()
        {
            // The ?? operator checks the cache first, and only a null entry reaches Decode. On a
            // single thread this reads EncodedBytes at most once per slot.
            return DecodedStrings[0] ?? Decode(0, 0, 7);
        }
        /// <summary>
        /// Slot 1 starts at 7, where slot 0 ended (0 + 7), and takes 11 bytes. It ends at byte 17,
        /// so slot 2 must begin at 18.
        /// </summary>
        public static string CachedString1()
        {
            return DecodedStrings[1] ?? Decode(1, 7, 11);
        }
        /// <summary>
        /// Slot 2 covers bytes 18 to 21, and 18 + 4 gives 22, the start shared by the next two
        /// slots.
        /// </summary>
        public static string CachedString2()
        {
            return DecodedStrings[2] ?? Decode(2, 18, 4);
        }
        /// <summary>
        /// Slot 3 has length 0, the only empty slice in the table. Decode returns an empty string
        /// for it, which is not null, so it is cached and later calls return it without decoding
        /// again.
        /// </summary>
        public static string CachedString3()
        {
            // Offsets are fixed numbers written into each accessor rather than worked out from
            // neighbouring slots. Giving slot 3 a nonzero length would therefore overlap slot 4's
            // bytes unless every later offset were raised by the same amount.
            return DecodedStrings[3] ?? Decode(3, 22, 0);
        }
        /// <summary>
        /// Slot 4 also begins at 22, because slot 3 adds 22 + 0, and it covers bytes 22 to 25.
        /// </summary>
        public static string CachedString4()
        {
            return DecodedStrings[4] ?? Decode(4, 22, 4);
        }
        /// <summary>
        /// Slots 5, 6 and 7 are two bytes each, at 26, 28 and 30, so each one starts two bytes
        /// after the one before.
        /// </summary>
        public static string CachedString5()
        {
            return DecodedStrings[5] ?? Decode(5, 26, 2);
        }
        public static string CachedString6()
        {
            return DecodedStrings[6] ?? Decode(6, 28, 2);
        }
        public static string CachedString7()
        {
            return DecodedStrings[7] ?? Decode(7, 30, 2);
        }
        /// <summary>
        /// Slot 8 starts at 32 (30 + 2 from slot 7) and covers seven bytes, 32 to 38.
        /// </summary>
        public static string CachedString8()
        {
            return DecodedStrings[8] ?? Decode(8, 32, 7);
        }
        /// <summary>
        /// Slot 9 covers bytes 39 to 43, five bytes, which leaves 44 as the next start.
        /// </summary>
        public static string CachedString9()
        {
            return DecodedStrings[9] ?? Decode(9, 39, 5);
        }
        /// <summary>
        /// Slot 10 covers 44 to 50, and 44 + 7 = 51 is where slot 11 begins.
        /// </summary>
        public static string CachedString10()
        {
            return DecodedStrings[10] ?? Decode(10, 44, 7);
        }
        /// <summary>
        /// Slot 11 takes five bytes, 51 to 55, so slot 12 starts at 56.
        /// </summary>
        public static string CachedString11()
        {
            return DecodedStrings[11] ?? Decode(11, 51, 5);
        }
        /// <summary>
        /// Slots 12, 13 and 14 are two bytes each, at 56, 58 and 60. On the first call each decodes
        /// a two-character string.
        /// </summary>
        public static string CachedString12()
        {
            return DecodedStrings[12] ?? Decode(12, 56, 2);
        }
        public static string CachedString13()
        {
            return DecodedStrings[13] ?? Decode(13, 58, 2);
        }
        public static string CachedString14()
        {
            return DecodedStrings[14] ?? Decode(14, 60, 2);
        }
        /// <summary>
        /// Slot 15 breaks the run of two-byte slices with three bytes, 62 to 64, so slot 16 starts
        /// at 65 rather than 64.
        /// </summary>
        public static string CachedString15()
        {
            return DecodedStrings[15] ?? Decode(15, 62, 3);
        }
        /// <summary>
        /// Slots 16 through 21 go back to two bytes each, starting at 65, 67, 69, 71, 73 and 75,
        /// and the run ends at byte 76.
        /// </summary>
        public static string CachedString16()
        {
            return DecodedStrings[16] ?? Decode(16, 65, 2);
        }
        public static string CachedString17()
        {
            return DecodedStrings[17] ?? Decode(17, 67, 2);
        }
        public static string CachedString18()
        {
            return DecodedStrings[18] ?? Decode(18, 69, 2);
        }
        public static string CachedString19()
        {
            return DecodedStrings[19] ?? Decode(19, 71, 2);
        }
        public static string CachedString20()
        {
            return DecodedStrings[20] ?? Decode(20, 73, 2);
        }
        public static string CachedString21()
        {
            return DecodedStrings[21] ?? Decode(21, 75, 2);
        }
        /// <summary>
        /// Slot 22 is a single byte at 77, so its first call yields a one-character string and slot
        /// 23 starts at 78.
        /// </summary>
        public static string CachedString22()
        {
            return DecodedStrings[22] ?? Decode(22, 77, 1);
        }
        /// <summary>
        /// Slot 23 opens the long entries: 105 bytes from 78, ending at 182. Its first call decodes
        /// 105 characters in one GetString call.
        /// </summary>
        public static string CachedString23()
        {
            return DecodedStrings[23] ?? Decode(23, 78, 105);
        }
        /// <summary>
        /// Slot 24 starts at 183 (78 + 105) and runs 96 bytes to 278, so slot 25 must start at 279.
        /// </summary>
        public static string CachedString24()
        {
            return DecodedStrings[24] ?? Decode(24, 183, 96);
        }
        /// <summary>
        /// Slot 25 covers 279 to 380, 102 bytes, and 279 + 102 = 381 starts slot 26.
        /// </summary>
        public static string CachedString25()
        {
            return DecodedStrings[25] ?? Decode(25, 279, 102);
        }
        /// <summary>
        /// Slot 26 covers 381 to 473, and 381 + 93 = 474 starts slot 27.
        /// </summary>
        public static string CachedString26()
        {
            return DecodedStrings[26] ?? Decode(26, 381, 93);
        }
        /// <summary>
        /// Slot 27 is 211 bytes, 474 to 684. A larger slice costs more only on its first call,
        /// since the result is kept afterwards.
        /// </summary>
        public static string CachedString27()
        {
            return DecodedStrings[27] ?? Decode(27, 474, 211);
        }
        /// <summary>
        /// Slot 28 is the longest slice in the table at 224 bytes, 685 to 908, and 685 + 224 = 909
        /// starts slot 29.
        /// </summary>
        public static string CachedString28()
        {
            return DecodedStrings[28] ?? Decode(28, 685, 224);
        }
        /// <summary>
        /// Slot 29 covers 909 to 1018, 110 bytes. From here offsets pass 1000, but they are still
        /// plain byte positions in EncodedBytes.
        /// </summary>
        public static string CachedString29()
        {
            return DecodedStrings[29] ?? Decode(29, 909, 110);
        }
        /// <summary>
        /// Slot 30 covers 1019 to 1129, 111 bytes, so slot 31 begins at 1130.
        /// </summary>
        public static string CachedString30()
        {
            return DecodedStrings[30] ?? Decode(30, 1019, 111);
        }
        /// <summary>
        /// Slot 31 starts at 1130 and takes 98 bytes to 1227, so slot 32 begins at 1228.
        /// </summary>
        public static string CachedString31()
        {
            return DecodedStrings[31] ?? Decode(31, 1130, 98);
        }
        /// <summary>
        /// Slot 32 covers 1228 to 1323, 96 bytes, and 1228 + 96 = 1324 starts slot 33.
        /// </summary>
        public static string CachedString32()
        {
            return DecodedStrings[32] ?? Decode(32, 1228, 96);
        }
        /// <summary>
        /// Slot 33 covers 1324 to 1441, 118 bytes, so slot 34 begins at 1442.
        /// </summary>
        public static string CachedString33()
        {
            return DecodedStrings[33] ?? Decode(33, 1324, 118);
        }
        /// <summary>
        /// Slot 34 covers 1442 to 1580, 139 bytes, and 1442 + 139 = 1581 is slot 35's offset.
        /// </summary>
        public static string CachedString34()
        {
            return DecodedStrings[34] ?? Decode(34, 1442, 139);
        }
        /// <summary>
        /// Slot 35 takes 138 bytes from 1581 to 1718, so slot 36 starts at 1719.
        /// </summary>
        public static string CachedString35()
        {
            return DecodedStrings[35] ?? Decode(35, 1581, 138);
        }
        /// <summary>
        /// Slot 36 covers 1719 to 1821, and 1719 + 103 = 1822 is exactly where slot 37 begins.
        /// </summary>
        public static string CachedString36()
        {
            return DecodedStrings[36] ?? Decode(36, 1719, 103);
        }
        /// <summary>
        /// Slot 37 covers 1822 to 1925, 104 bytes, so slot 38 starts at 1926.
        /// </summary>
        public static string CachedString37()
        {
            return DecodedStrings[37] ?? Decode(37, 1822, 104);
        }
        /// <summary>
        /// Slot 38 covers 1926 to 2017, 92 bytes, and 1926 + 92 = 2018 starts slot 39.
        /// </summary>
        public static string CachedString38()
        {
            return DecodedStrings[38] ?? Decode(38, 1926, 92);
        }
        /// <summary>
        /// Slot 39 covers 2018 to 2115, and 2018 + 98 = 2116 starts slot 40.
        /// </summary>
        public static string CachedString39()
        {
            return DecodedStrings[39] ?? Decode(39, 2018, 98);
        }
        /// <summary>
        /// Slot 40 takes 102 bytes from 2116 and ends at 2217, so slot 41 starts at 2218.
        /// </summary>
        public static string CachedString40()
        {
            return DecodedStrings[40] ?? Decode(40, 2116, 102);
        }
        /// <summary>
        /// Slot 41 covers 2218 to 2326, 109 bytes, and slot 42 begins at 2327.
        /// </summary>
        public static string CachedString41()
        {
            return DecodedStrings[41] ?? Decode(41, 2218, 109);
        }
        /// <summary>
        /// Slot 42 covers 2327 to 2457, 131 bytes, and 2327 + 131 = 2458 starts slot 43.
        /// </summary>
        public static string CachedString42()
        {
            return DecodedStrings[42] ?? Decode(42, 2327, 131);
        }
        /// <summary>
        /// Slot 43 is exactly 100 bytes, 2458 to 2557, so slot 44 begins at 2558.
        /// </summary>
        public static string CachedString43()
        {
            return DecodedStrings[43] ?? Decode(43, 2458, 100);
        }
        /// <summary>
        /// Slot 44 covers 2558 to 2670, 113 bytes, and slot 45 starts at 2671.
        /// </summary>
        public static string CachedString44()
        {
            return DecodedStrings[44] ?? Decode(44, 2558, 113);
        }
        /// <summary>
        /// Slot 45 covers 2671 to 2780, and 2671 + 110 = 2781 starts slot 46.
        /// </summary>
        public static string CachedString45()
        {
            return DecodedStrings[45] ?? Decode(45, 2671, 110);
        }
        /// <summary>
        /// Slot 46 covers 2781 to 2917, 137 bytes, so slot 47 begins at 2918.
        /// </summary>
        public static string CachedString46()
        {
            return DecodedStrings[46] ?? Decode(46, 2781, 137);
        }
        /// <summary>
        /// Slot 47 takes 152 bytes, 2918 to 3069, the longest after slots 28 and 27, and slot 48
        /// starts at 3070.
        /// </summary>
        public static string CachedString47()
        {
            return DecodedStrings[47] ?? Decode(47, 2918, 152);
        }
        /// <summary>
        /// Slot 48 covers 3070 to 3170, 101 bytes, and 3070 + 101 = 3171 starts slot 49.
        /// </summary>
        public static string CachedString48()
        {
            return DecodedStrings[48] ?? Decode(48, 3070, 101);
        }
        /// <summary>
        /// Slot 49 covers 3171 to 3263, and 3171 + 93 = 3264 starts slot 50.
        /// </summary>
        public static string CachedString49()
        {
            return DecodedStrings[49] ?? Decode(49, 3171, 93);
        }
        /// <summary>
        /// Slot 50 covers 3264 to 3378, 115 bytes, so slot 51 begins at 3379.
        /// </summary>
        public static string CachedString50()
        {
            return DecodedStrings[50] ?? Decode(50, 3264, 115);
        }
        /// <summary>
        /// Slot 51 covers 3379 to 3473, 95 bytes, and slot 52 starts at 3474.
        /// </summary>
        public static string CachedString51()
        {
            return DecodedStrings[51] ?? Decode(51, 3379, 95);
        }
        /// <summary>
        /// Slot 52 covers 3474 to 3570, and 3474 + 97 = 3571 starts slot 53.
        /// </summary>
        public static string CachedString52()
        {
            return DecodedStrings[52] ?? Decode(52, 3474, 97);
        }
        /// <summary>
        /// Slot 53 covers 3571 to 3681, 111 bytes, so slot 54 begins at 3682.
        /// </summary>
        public static string CachedString53()
        {
            return DecodedStrings[53] ?? Decode(53, 3571, 111);
        }
        /// <summary>
        /// Slot 54 covers 3682 to 3811, 130 bytes, and 3682 + 130 = 3812 starts slot 55.
        /// </summary>
        public static string CachedString54()
        {
            return DecodedStrings[54] ?? Decode(54, 3682, 130);
        }
        /// <summary>
        /// Slot 55 covers 3812 to 3915, and 3812 + 104 = 3916 starts slot 56.
        /// </summary>
        public static string CachedString55()
        {
            return DecodedStrings[55] ?? Decode(55, 3812, 104);
        }
        /// <summary>
        /// Slot 56 covers 3916 to 4030, 115 bytes, the same length as slot 50, and slot 57 starts
        /// at 4031.
        /// </summary>
        public static string CachedString56()
        {
            return DecodedStrings[56] ?? Decode(56, 3916, 115);
        }
        /// <summary>
        /// Slot 57 covers 4031 to 4152, 122 bytes, and 4031 + 122 = 4153 starts slot 58.
        /// </summary>
        public static string CachedString57()
        {
            return DecodedStrings[57] ?? Decode(57, 4031, 122);
        }
        /// <summary>
        /// Slot 58 covers 4153 to 4261, and 4153 + 109 = 4262 starts slot 59.
        /// </summary>
        public static string CachedString58()
        {
            return DecodedStrings[58] ?? Decode(58, 4153, 109);
        }
        /// <summary>
        /// Slot 59 is 81 bytes, 4262 to 4342, the shortest in the long run from slot 23 to slot 62.
        /// </summary>
        public static string CachedString59()
        {
            return DecodedStrings[59] ?? Decode(59, 4262, 81);
        }
        /// <summary>
        /// Slot 60 covers 4343 to 4470, 128 bytes, and 4343 + 128 = 4471 starts slot 61.
        /// </summary>
        public static string CachedString60()
        {
            return DecodedStrings[60] ?? Decode(60, 4343, 128);
        }
        /// <summary>
        /// Slot 61 covers 4471 to 4583, and 4471 + 113 = 4584 starts slot 62.
        /// </summary>
        public static string CachedString61()
        {
            return DecodedStrings[61] ?? Decode(61, 4471, 113);
        }
        /// <summary>
        /// Slot 62 closes the long run at 4584 to 4708, 125 bytes. From slot 63 the slices are
        /// short again.
        /// </summary>
        public static string CachedString62()
        {
            return DecodedStrings[62] ?? Decode(62, 4584, 125);
        }
        /// <summary>
        /// Slot 63 starts the shorter entries with 12 bytes, 4709 to 4720, so slot 64 begins at
        /// 4721.
        /// </summary>
        public static string CachedString63()
        {
            return DecodedStrings[63] ?? Decode(63, 4709, 12);
        }
        /// <summary>
        /// Slot 64 covers 4721 to 4728, and 4721 + 8 = 4729 is slot 65's start.
        /// </summary>
        public static string CachedString64()
        {
            return DecodedStrings[64] ?? Decode(64, 4721, 8);
        }
        /// <summary>
        /// Slot 65 takes 11 bytes, 4729 to 4739, and slot 66 starts at 4740.
        /// </summary>
        public static string CachedString65()
        {
            return DecodedStrings[65] ?? Decode(65, 4729, 11);
        }
        /// <summary>
        /// Slot 66 covers 4740 to 4749, ten bytes, so slot 67 begins at 4750.
        /// </summary>
        public static string CachedString66()
        {
            return DecodedStrings[66] ?? Decode(66, 4740, 10);
        }
        /// <summary>
        /// Slot 67 covers 4750 to 4758, nine bytes, and 4750 + 9 = 4759 starts slot 68.
        /// </summary>
        public static string CachedString67()
        {
            return DecodedStrings[67] ?? Decode(67, 4750, 9);
        }
        /// <summary>
        /// Slot 68 covers 4759 to 4766, and 4759 + 8 = 4767 starts slot 69.
        /// </summary>
        public static string CachedString68()
        {
            return DecodedStrings[68] ?? Decode(68, 4759, 8);
        }
        /// <summary>
        /// Slot 69 covers 4767 to 4776, ten bytes, so slot 70 begins at 4777.
        /// </summary>
        public static string CachedString69()
        {
            return DecodedStrings[69] ?? Decode(69, 4767, 10);
        }
        /// <summary>
        /// Slot 70 covers 4777 to 4784, and 4777 + 8 = 4785 starts slot 71.
        /// </summary>
        public static string CachedString70()
        {
            return DecodedStrings[70] ?? Decode(70, 4777, 8);
        }
        /// <summary>
        /// Slots 71 and 72 are six bytes each, 4785 to 4790 and 4791 to 4796, so slot 73 begins at
        /// 4797.
        /// </summary>
        public static string CachedString71()
        {
            return DecodedStrings[71] ?? Decode(71, 4785, 6);
        }
        public static string CachedString72()
        {
            return DecodedStrings[72] ?? Decode(72, 4791, 6);
        }
        /// <summary>
        /// Slot 73 covers 4797 to 4803, seven bytes, and slot 74 starts at 4804.
        /// </summary>
        public static string CachedString73()
        {
            return DecodedStrings[73] ?? Decode(73, 4797, 7);
        }
        /// <summary>
        /// Slots 74 and 75 take five bytes each, starting at 4804 and 4809, so slot 76 begins at
        /// 4814.
        /// </summary>
        public static string CachedString74()
        {
            return DecodedStrings[74] ?? Decode(74, 4804, 5);
        }
        public static string CachedString75()
        {
            return DecodedStrings[75] ?? Decode(75, 4809, 5);
        }
        /// <summary>
        /// Slots 76 and 77 take seven bytes each, at 4814 and 4821, and the pair ends at 4827.
        /// </summary>
        public static string CachedString76()
        {
            return DecodedStrings[76] ?? Decode(76, 4814, 7);
        }
        public static string CachedString77()
        {
            return DecodedStrings[77] ?? Decode(77, 4821, 7);
        }
        /// <summary>
        /// Slot 78 covers 4828 to 4835, and 4828 + 8 = 4836 starts slot 79.
        /// </summary>
        public static string CachedString78()
        {
            return DecodedStrings[78] ?? Decode(78, 4828, 8);
        }
        /// <summary>
        /// Slot 79 covers 4836 to 4845, ten bytes, so slot 80 begins at 4846.
        /// </summary>
        public static string CachedString79()
        {
            return DecodedStrings[79] ?? Decode(79, 4836, 10);
        }
        /// <summary>
        /// Slot 80 covers 4846 to 4869, 24 bytes, and 4846 + 24 = 4870 starts slot 81.
        /// </summary>
        public static string CachedString80()
        {
            return DecodedStrings[80] ?? Decode(80, 4846, 24);
        }
        /// <summary>
        /// Slot 81 takes 40 bytes from 4870 and ends at 4909, so slot 82 starts at 4910.
        /// </summary>
        public static string CachedString81()
        {
            return DecodedStrings[81] ?? Decode(81, 4870, 40);
        }
        /// <summary>
        /// Slot 82 covers 4910 to 4923, 14 bytes, and 4910 + 14 = 4924 starts slot 83.
        /// </summary>
        public static string CachedString82()
        {
            return DecodedStrings[82] ?? Decode(82, 4910, 14);
        }
        /// <summary>
        /// Slot 83 covers 4924 to 4936, 13 bytes, so slot 84 begins at 4937.
        /// </summary>
        public static string CachedString83()
        {
            return DecodedStrings[83] ?? Decode(83, 4924, 13);
        }
        /// <summary>
        /// Slot 84 covers 4937 to 4980, 44 bytes, and 4937 + 44 = 4981 starts slot 85.
        /// </summary>
        public static string CachedString84()
        {
            return DecodedStrings[84] ?? Decode(84, 4937, 44);
        }
        /// <summary>
        /// Slot 85 covers 4981 to 5034, 54 bytes, so slot 86 begins at 5035.
        /// </summary>
        public static string CachedString85()
        {
            return DecodedStrings[85] ?? Decode(85, 4981, 54);
        }
        /// <summary>
        /// Slot 86 covers 5035 to 5071, 37 bytes, and 5035 + 37 = 5072 starts slot 87.
        /// </summary>
        public static string CachedString86()
        {
            return DecodedStrings[86] ?? Decode(86, 5035, 37);
        }
        /// <summary>
        /// Slot 87 covers 5072 to 5116, 45 bytes, so slot 88 begins at 5117.
        /// </summary>
        public static string CachedString87()
        {
            return DecodedStrings[87] ?? Decode(87, 5072, 45);
        }
        /// <summary>
        /// Slot 88 covers 5117 to 5166, 50 bytes, and 5117 + 50 = 5167 starts slot 89.
        /// </summary>
        public static string CachedString88()
        {
            return DecodedStrings[88] ?? Decode(88, 5117, 50);
        }
        /// <summary>
        /// Slot 89 covers 5167 to 5220, 54 bytes, the same length as slot 85, and slot 90 starts at
        /// 5221.
        /// </summary>
        public static string CachedString89()
        {
            return DecodedStrings[89] ?? Decode(89, 5167, 54);
        }
        /// <summary>
        /// Slot 90 covers 5221 to 5257, and 5221 + 37 = 5258 starts slot 91.
        /// </summary>
        public static string CachedString90()
        {
            return DecodedStrings[90] ?? Decode(90, 5221, 37);
        }
        /// <summary>
        /// Slot 91 covers 5258 to 5320, 63 bytes, so slot 92 begins at 5321.
        /// </summary>
        public static string CachedString91()
        {
            return DecodedStrings[91] ?? Decode(91, 5258, 63);
        }
        /// <summary>
        /// Slot 92 covers 5321 to 5340, 20 bytes, and 5321 + 20 = 5341 starts slot 93.
        /// </summary>
        public static string CachedString92()
        {
            return DecodedStrings[92] ?? Decode(92, 5321, 20);
        }
        /// <summary>
        /// Slot 93 covers 5341 to 5362, 22 bytes, so slot 94 begins at 5363.
        /// </summary>
        public static string CachedString93()
        {
            return DecodedStrings[93] ?? Decode(93, 5341, 22);
        }
        /// <summary>
        /// Slot 94 covers 5363 to 5404, 42 bytes, and 5363 + 42 = 5405 starts slot 95.
        /// </summary>
        public static string CachedString94()
        {
            return DecodedStrings[94] ?? Decode(94, 5363, 42);
        }
        /// <summary>
        /// Slot 95 covers 5405 to 5450, 46 bytes, so slot 96 begins at 5451.
        /// </summary>
        public static string CachedString95()
        {
            return DecodedStrings[95] ?? Decode(95, 5405, 46);
        }
        /// <summary>
        /// Slot 96 covers 5451 to 5465, 15 bytes, and 5451 + 15 = 5466 starts slot 97.
        /// </summary>
        public static string CachedString96()
        {
            return DecodedStrings[96] ?? Decode(96, 5451, 15);
        }
        /// <summary>
        /// Slot 97 covers 5466 to 5476, 11 bytes, so slot 98 begins at 5477.
        /// </summary>
        public static string CachedString97()
        {
            return DecodedStrings[97] ?? Decode(97, 5466, 11);
        }
        /// <summary>
        /// Slots 98 and 99 are nine bytes each, 5477 to 5485 and 5486 to 5494, so slot 100 starts
        /// at 5495.
        /// </summary>
        public static string CachedString98()
        {
            return DecodedStrings[98] ?? Decode(98, 5477, 9);
        }
        public static string CachedString99()
        {
            return DecodedStrings[99] ?? Decode(99, 5486, 9);
        }
        /// <summary>
        /// Slot 100 covers 5495 to 5504. Index and offset have no fixed ratio, so neither can be
        /// worked out from the other.
        /// </summary>
        public static string CachedString100()
        {
            return DecodedStrings[100] ?? Decode(100, 5495, 10);
        }
        /// <summary>
        /// Slot 101 covers 5505 to 5509, five bytes, and slot 102 starts at 5510.
        /// </summary>
        public static string CachedString101()
        {
            return DecodedStrings[101] ?? Decode(101, 5505, 5);
        }
        /// <summary>
        /// Slot 102 covers 5510 to 5513, four bytes, so slot 103 begins at 5514.
        /// </summary>
        public static string CachedString102()
        {
            return DecodedStrings[102] ?? Decode(102, 5510, 4);
        }
        /// <summary>
        /// Slot 103 covers 5514 to 5523, and 5514 + 10 = 5524 starts slot 104.
        /// </summary>
        public static string CachedString103()
        {
            return DecodedStrings[103] ?? Decode(103, 5514, 10);
        }
        /// <summary>
        /// Slot 104 covers 5524 to 5530, and 5524 + 7 = 5531 starts slot 105.
        /// </summary>
        public static string CachedString104()
        {
            return DecodedStrings[104] ?? Decode(104, 5524, 7);
        }
        /// <summary>
        /// Slot 105 covers 5531 to 5541, 11 bytes, so slot 106 begins at 5542.
        /// </summary>
        public static string CachedString105()
        {
            return DecodedStrings[105] ?? Decode(105, 5531, 11);
        }
        /// <summary>
        /// Slot 106 covers 5542 to 5548, and 5542 + 7 = 5549 starts slot 107.
        /// </summary>
        public static string CachedString106()
        {
            return DecodedStrings[106] ?? Decode(106, 5542, 7);
        }
        /// <summary>
        /// Slot 107 covers 5549 to 5557, and 5549 + 9 = 5558 starts slot 108.
        /// </summary>
        public static string CachedString107()
        {
            return DecodedStrings[107] ?? Decode(107, 5549, 9);
        }
        /// <summary>
        /// Slot 108 covers 5558 to 5568, 11 bytes, so slot 109 begins at 5569.
        /// </summary>
        public static string CachedString108()
        {
            return DecodedStrings[108] ?? Decode(108, 5558, 11);
        }
        /// <summary>
        /// Slots 109 and 110 are eight bytes each, at 5569 and 5577, so slot 111 starts at 5585.
        /// </summary>
        public static string CachedString109()
        {
            return DecodedStrings[109] ?? Decode(109, 5569, 8);
        }
        public static string CachedString110()
        {
            return DecodedStrings[110] ?? Decode(110, 5577, 8);
        }
        /// <summary>
        /// Slot 111 covers 5585 to 5596, 12 bytes, and 5585 + 12 = 5597 starts slot 112.
        /// </summary>
        public static string CachedString111()
        {
            return DecodedStrings[111] ?? Decode(111, 5585, 12);
        }
        /// <summary>
        /// Slot 112 covers 5597 to 5610, and 5597 + 14 = 5611 starts slot 113.
        /// </summary>
        public static string CachedString112()
        {
            return DecodedStrings[112] ?? Decode(112, 5597, 14);
        }
        /// <summary>
        /// Slot 113 covers 5611 to 5629, 19 bytes, so slot 114 begins at 5630.
        /// </summary>
        public static string CachedString113()
        {
            return DecodedStrings[113] ?? Decode(113, 5611, 19);
        }
        /// <summary>
        /// Slot 114 covers 5630 to 5647, and 5630 + 18 = 5648 starts slot 115.
        /// </summary>
        public static string CachedString114()
        {
            return DecodedStrings[114] ?? Decode(114, 5630, 18);
        }
        /// <summary>
        /// Slot 115 covers 5648 to 5674, 27 bytes, so slot 116 begins at 5675.
        /// </summary>
        public static string CachedString115()
        {
            return DecodedStrings[115] ?? Decode(115, 5648, 27);
        }
        /// <summary>
        /// Slot 116 covers 5675 to 5721, 47 bytes, and 5675 + 47 = 5722 starts slot 117.
        /// </summary>
        public static string CachedString116()
        {
            return DecodedStrings[116] ?? Decode(116, 5675, 47);
        }
        /// <summary>
        /// Slot 117 covers 5722 to 5749, and 5722 + 28 = 5750 starts slot 118.
        /// </summary>
        public static string CachedString117()
        {
            return DecodedStrings[117] ?? Decode(117, 5722, 28);
        }
        /// <summary>
        /// Slot 118 covers 5750 to 5782, 33 bytes, so slot 119 begins at 5783.
        /// </summary>
        public static string CachedString118()
        {
            return DecodedStrings[118] ?? Decode(118, 5750, 33);
        }
        /// <summary>
        /// Slot 119 covers 5783 to 5806, and 5783 + 24 = 5807 starts slot 120.
        /// </summary>
        public static string CachedString119()
        {
            return DecodedStrings[119] ?? Decode(119, 5783, 24);
        }
        /// <summary>
        /// Slot 120 covers 5807 to 5838, 32 bytes, so slot 121 begins at 5839.
        /// </summary>
        public static string CachedString120()
        {
            return DecodedStrings[120] ?? Decode(120, 5807, 32);
        }
        /// <summary>
        /// Slot 121 covers 5839 to 5861, and 5839 + 23 = 5862 starts slot 122.
        /// </summary>
        public static string CachedString121()
        {
            return DecodedStrings[121] ?? Decode(121, 5839, 23);
        }
        /// <summary>
        /// Slot 122 covers 5862 to 5895, 34 bytes, so slot 123 begins at 5896.
        /// </summary>
        public static string CachedString122()
        {
            return DecodedStrings[122] ?? Decode(122, 5862, 34);
        }
        /// <summary>
        /// Slot 123 covers 5896 to 5931, 36 bytes, and 5896 + 36 = 5932 starts slot 124.
        /// </summary>
        public static string CachedString123()
        {
            return DecodedStrings[123] ?? Decode(123, 5896, 36);
        }
        /// <summary>
        /// Slot 124 covers 5932 to 5976, 45 bytes, so slot 125 begins at 5977.
        /// </summary>
        public static string CachedString124()
        {
            return DecodedStrings[124] ?? Decode(124, 5932, 45);
        }
        /// <summary>
        /// Slot 125 covers 5977 to 5996, 20 bytes, and 5977 + 20 = 5997 starts slot 126.
        /// </summary>
        public static string CachedString125()
        {
            return DecodedStrings[125] ?? Decode(125, 5977, 20);
        }
        /// <summary>
        /// Slot 126 covers 5997 to 6018, and 5997 + 22 = 6019 starts slot 127.
        /// </summary>
        public static string CachedString126()
        {
            return DecodedStrings[126] ?? Decode(126, 5997, 22);
        }
        /// <summary>
        /// Slot 127 covers 6019 to 6047, 29 bytes, so slot 128 begins at 6048.
        /// </summary>
        public static string CachedString127()
        {
            return DecodedStrings[127] ?? Decode(127, 6019, 29);
        }
        /// <summary>
        /// Slot 128 covers 6048 to 6081, and 6048 + 34 = 6082 starts slot 129.
        /// </summary>
        public static string CachedString128()
        {
            return DecodedStrings[128] ?? Decode(128, 6048, 34);
        }
        /// <summary>
        /// Slot 129 covers 6082 to 6110, 29 bytes like slot 127, so slot 130 begins at 6111.
        /// </summary>
        public static string CachedString129()
        {
            return DecodedStrings[129] ?? Decode(129, 6082, 29);
        }
        /// <summary>
        /// Slot 130 covers 6111 to 6147, 37 bytes, and 6111 + 37 = 6148 starts slot 131.
        /// </summary>
        public static string CachedString130()
        {
            return DecodedStrings[130] ?? Decode(130, 6111, 37);
        }
        /// <summary>
        /// Slot 131 covers 6148 to 6152, five bytes, so slot 132 begins at 6153.
        /// </summary>
        public static string CachedString131()
        {
            return DecodedStrings[131] ?? Decode(131, 6148, 5);
        }
        /// <summary>
        /// Slot 132 covers 6153 to 6168, 16 bytes, and 6153 + 16 = 6169 starts slot 133.
        /// </summary>
        public static string CachedString132()
        {
            return DecodedStrings[132] ?? Decode(132, 6153, 16);
        }
        /// <summary>
        /// Slot 133 covers 6169 to 6185, and 6169 + 17 = 6186 starts slot 134.
        /// </summary>
        public static string CachedString133()
        {
            return DecodedStrings[133] ?? Decode(133, 6169, 17);
        }
        /// <summary>
        /// Slot 134 covers 6186 to 6201, 16 bytes like slot 132, so slot 135 begins at 6202.
        /// </summary>
        public static string CachedString134()
        {
            return DecodedStrings[134] ?? Decode(134, 6186, 16);
        }
        /// <summary>
        /// Slot 135 covers 6202 to 6208, seven bytes, and slot 136 starts at 6209.
        /// </summary>
        public static string CachedString135()
        {
            return DecodedStrings[135] ?? Decode(135, 6202, 7);
        }
        /// <summary>
        /// Slot 136 covers 6209 to 6225, and 6209 + 17 = 6226 starts slot 137.
        /// </summary>
        public static string CachedString136()
        {
            return DecodedStrings[136] ?? Decode(136, 6209, 17);
        }
        /// <summary>
        /// Slot 137 covers 6226 to 6252, 27 bytes, so slot 138 begins at 6253.
        /// </summary>
        public static string CachedString137()
        {
            return DecodedStrings[137] ?? Decode(137, 6226, 27);
        }
        /// <summary>
        /// Slot 138 covers 6253 to 6274, and 6253 + 22 = 6275 starts slot 139.
        /// </summary>
        public static string CachedString138()
        {
            return DecodedStrings[138] ?? Decode(138, 6253, 22);
        }
        /// <summary>
        /// Slot 139 covers 6275 to 6310, 36 bytes, so slot 140 begins at 6311.
        /// </summary>
        public static string CachedString139()
        {
            return DecodedStrings[139] ?? Decode(139, 6275, 36);
        }
        /// <summary>
        /// Slot 140 covers 6311 to 6319, nine bytes, and slot 141 starts at 6320.
        /// </summary>
        public static string CachedString140()
        {
            return DecodedStrings[140] ?? Decode(140, 6311, 9);
        }
        /// <summary>
        /// Slot 141 covers 6320 to 6340, 21 bytes, so slot 142 begins at 6341.
        /// </summary>
        public static string CachedString141()
        {
            return DecodedStrings[141] ?? Decode(141, 6320, 21);
        }
        /// <summary>
        /// Slot 142 covers 6341 to 6351, and 6341 + 11 = 6352 starts slot 143.
        /// </summary>
        public static string CachedString142()
        {
            return DecodedStrings[142] ?? Decode(142, 6341, 11);
        }
        /// <summary>
        /// Slot 143 covers 6352 to 6365, and 6352 + 14 = 6366 starts slot 144.
        /// </summary>
        public static string CachedString143()
        {
            return DecodedStrings[143] ?? Decode(143, 6352, 14);
        }
        /// <summary>
        /// Slot 144 covers 6366 to 6378, so slot 145 begins at 6379.
        /// </summary>
        public static string CachedString144()
        {
            return DecodedStrings[144] ?? Decode(144, 6366, 13);
        }
        /// <summary>
        /// Slot 145 covers 6379 to 6422, 44 bytes, and 6379 + 44 = 6423 starts slot 146.
        /// </summary>
        public static string CachedString145()
        {
            return DecodedStrings[145] ?? Decode(145, 6379, 44);
        }
        /// <summary>
        /// Slot 146 covers 6423 to 6450, and 6423 + 28 = 6451 starts slot 147.
        /// </summary>
        public static string CachedString146()
        {
            return DecodedStrings[146] ?? Decode(146, 6423, 28);
        }
        /// <summary>
        /// Slot 147 covers 6451 to 6475, 25 bytes, so slot 148 begins at 6476.
        /// </summary>
        public static string CachedString147()
        {
            return DecodedStrings[147] ?? Decode(147, 6451, 25);
        }
        /// <summary>
        /// Slot 148 covers 6476 to 6481, six bytes, and slot 149 starts at 6482.
        /// </summary>
        public static string CachedString148()
        {
            return DecodedStrings[148] ?? Decode(148, 6476, 6);
        }
        /// <summary>
        /// Slot 149 covers 6482 to 6491, and 6482 + 10 = 6492 starts slot 150.
        /// </summary>
        public static string CachedString149()
        {
            return DecodedStrings[149] ?? Decode(149, 6482, 10);
        }
        /// <summary>
        /// Slot 150 covers 6492 to 6494, three bytes, so slot 151 begins at 6495.
        /// </summary>
        public static string CachedString150()
        {
            return DecodedStrings[150] ?? Decode(150, 6492, 3);
        }
        /// <summary>
        /// Slot 151 covers 6495 to 6510, 16 bytes, and slot 152 starts at 6511.
        /// </summary>
        public static string CachedString151()
        {
            return DecodedStrings[151] ?? Decode(151, 6495, 16);
        }
        /// <summary>
        /// Slots 152 and 153 are one byte each, at 6511 and 6512. Each first call returns a
        /// one-character string, and slot 154 starts at 6513.
        /// </summary>
        public static string CachedString152()
        {
            return DecodedStrings[152] ?? Decode(152, 6511, 1);
        }
        public static string CachedString153()
        {
            return DecodedStrings[153] ?? Decode(153, 6512, 1);
        }
        /// <summary>
        /// Slot 154 covers 6513 to 6527, 15 bytes, so slot 155 begins at 6528.
        /// </summary>
        public static string CachedString154()
        {
            return DecodedStrings[154] ?? Decode(154, 6513, 15);
        }
        /// <summary>
        /// Slot 155 covers 6528 to 6546, 19 bytes, and 6528 + 19 = 6547 starts slot 156.
        /// </summary>
        public static string CachedString155()
        {
            return DecodedStrings[155] ?? Decode(155, 6528, 19);
        }
        /// <summary>
        /// Slot 156 covers 6547 to 6559, so slot 157 begins at 6560.
        /// </summary>
        public static string CachedString156()
        {
            return DecodedStrings[156] ?? Decode(156, 6547, 13);
        }
        /// <summary>
        /// Slot 157 covers 6560 to 6586, 27 bytes, and 6560 + 27 = 6587 starts slot 158.
        /// </summary>
        public static string CachedString157()
        {
            return DecodedStrings[157] ?? Decode(157, 6560, 27);
        }
        /// <summary>
        /// Slots 158 and 159 are 32 bytes each, 6587 to 6618 and 6619 to 6650, so slot 160 starts
        /// at 6651.
        /// </summary>
        public static string CachedString158()
        {
            return DecodedStrings[158] ?? Decode(158, 6587, 32);
        }
        public static string CachedString159()
        {
            return DecodedStrings[159] ?? Decode(159, 6619, 32);
        }
        /// <summary>
        /// Slot 160 covers 6651 to 6657, and 6651 + 7 = 6658 starts slot 161.
        /// </summary>
        public static string CachedString160()
        {
            return DecodedStrings[160] ?? Decode(160, 6651, 7);
        }
        /// <summary>
        /// Slot 161 covers 6658 to 6667, so slot 162 begins at 6668.
        /// </summary>
        public static string CachedString161()
        {
            return DecodedStrings[161] ?? Decode(161, 6658, 10);
        }
        /// <summary>
        /// Slot 162 covers 6668 to 6674, and 6668 + 7 = 6675 starts slot 163.
        /// </summary>
        public static string CachedString162()
        {
            return DecodedStrings[162] ?? Decode(162, 6668, 7);
        }
        /// <summary>
        /// Slot 163 covers 6675 to 6684, the same ten bytes as slot 161, so slot 164 begins at
        /// 6685.
        /// </summary>
        public static string CachedString163()
        {
            return DecodedStrings[163] ?? Decode(163, 6675, 10);
        }
        /// <summary>
        /// Slot 164 covers 6685 to 6711, 27 bytes, and 6685 + 27 = 6712 starts slot 165.
        /// </summary>
        public static string CachedString164()
        {
            return DecodedStrings[164] ?? Decode(164, 6685, 27);
        }
        /// <summary>
        /// Slot 165 covers 6712 to 6758, 47 bytes, so slot 166 begins at 6759.
        /// </summary>
        public static string CachedString165()
        {
            return DecodedStrings[165] ?? Decode(165, 6712, 47);
        }
        /// <summary>
        /// Slots 166 and 167 are five bytes each, at 6759 and 6764, so slot 168 starts at 6769.
        /// </summary>
        public static string CachedString166()
        {
            return DecodedStrings[166] ?? Decode(166, 6759, 5);
        }
        public static string CachedString167()
        {
            return DecodedStrings[167] ?? Decode(167, 6764, 5);
        }
        /// <summary>
        /// Slot 168 covers 6769 to 6770, two bytes, and slot 169 starts at 6771.
        /// </summary>
        public static string CachedString168()
        {
            return DecodedStrings[168] ?? Decode(168, 6769, 2);
        }
        /// <summary>
        /// Slot 169 covers 6771 to 6773, so slot 170 begins at 6774.
        /// </summary>
        public static string CachedString169()
        {
            return DecodedStrings[169] ?? Decode(169, 6771, 3);
        }
        /// <summary>
        /// Slot 170 covers 6774 to 6788, 15 bytes, and 6774 + 15 = 6789 starts slot 171.
        /// </summary>
        public static string CachedString170()
        {
            return DecodedStrings[170] ?? Decode(170, 6774, 15);
        }
        /// <summary>
        /// Slot 171 covers 6789 to 6809, 21 bytes, so slot 172 begins at 6810.
        /// </summary>
        public static string CachedString171()
        {
            return DecodedStrings[171] ?? Decode(171, 6789, 21);
        }
        /// <summary>
        /// Slot 172 covers 6810 to 6813, and 6810 + 4 = 6814 starts slot 173.
        /// </summary>
        public static string CachedString172()
        {
            return DecodedStrings[172] ?? Decode(172, 6810, 4);
        }
        /// <summary>
        /// Slot 173 covers 6814 to 6821, so slot 174 begins at 6822.
        /// </summary>
        public static string CachedString173()
        {
            return DecodedStrings[173] ?? Decode(173, 6814, 8);
        }
        /// <summary>
        /// Slot 174 covers 6822 to 6836, and 6822 + 15 = 6837 starts slot 175.
        /// </summary>
        public static string CachedString174()
        {
            return DecodedStrings[174] ?? Decode(174, 6822, 15);
        }
        /// <summary>
        /// Slot 175 covers 6837 to 6866, 30 bytes, so slot 176 begins at 6867.
        /// </summary>
        public static string CachedString175()
        {
            return DecodedStrings[175] ?? Decode(175, 6837, 30);
        }
        /// <summary>
        /// Slot 176 covers 6867 to 6883, and 6867 + 17 = 6884 starts slot 177.
        /// </summary>
        public static string CachedString176()
        {
            return DecodedStrings[176] ?? Decode(176, 6867, 17);
        }
        /// <summary>
        /// Slot 177 covers 6884 to 6913, 30 bytes like slot 175, so slot 178 begins at 6914.
        /// </summary>
        public static string CachedString177()
        {
            return DecodedStrings[177] ?? Decode(177, 6884, 30);
        }
        /// <summary>
        /// Slot 178 covers 6914 to 6917, and slot 179 starts at 6918.
        /// </summary>
        public static string CachedString178()
        {
            return DecodedStrings[178] ?? Decode(178, 6914, 4);
        }
        /// <summary>
        /// Slot 179 covers 6918 to 6922, so slot 180 begins at 6923.
        /// </summary>
        public static string CachedString179()
        {
            return DecodedStrings[179] ?? Decode(179, 6918, 5);
        }
        /// <summary>
        /// Slot 180 covers 6923 to 6929, and 6923 + 7 = 6930 starts slot 181.
        /// </summary>
        public static string CachedString180()
        {
            return DecodedStrings[180] ?? Decode(180, 6923, 7);
        }
        /// <summary>
        /// Slot 181 covers 6930 to 6942, 13 bytes, so slot 182 begins at 6943.
        /// </summary>
        public static string CachedString181()
        {
            return DecodedStrings[181] ?? Decode(181, 6930, 13);
        }
        /// <summary>
        /// Slot 182 covers 6943 to 6946, and 6943 + 4 = 6947 starts slot 183.
        /// </summary>
        public static string CachedString182()
        {
            return DecodedStrings[182] ?? Decode(182, 6943, 4);
        }
        /// <summary>
        /// Slot 183 covers 6947 to 6954, so slot 184 begins at 6955.
        /// </summary>
        public static string CachedString183()
        {
            return DecodedStrings[183] ?? Decode(183, 6947, 8);
        }
        /// <summary>
        /// Slot 184 covers 6955 to 6963, and 6955 + 9 = 6964 starts slot 185.
        /// </summary>
        public static string CachedString184()
        {
            return DecodedStrings[184] ?? Decode(184, 6955, 9);
        }
        /// <summary>
        /// Slot 185 covers 6964 to 6991, 28 bytes, so slot 186 begins at 6992.
        /// </summary>
        public static string CachedString185()
        {
            return DecodedStrings[185] ?? Decode(185, 6964, 28);
        }
        /// <summary>
        /// Slot 186 covers 6992 to 7016, and 6992 + 25 = 7017 starts slot 187.
        /// </summary>
        public static string CachedString186()
        {
            return DecodedStrings[186] ?? Decode(186, 6992, 25);
        }
        /// <summary>
        /// Slot 187 covers 7017 to 7025, so slot 188 begins at 7026.
        /// </summary>
        public static string CachedString187()
        {
            return DecodedStrings[187] ?? Decode(187, 7017, 9);
        }
        /// <summary>
        /// Slot 188 covers 7026 to 7048, 23 bytes, and 7026 + 23 = 7049 starts slot 189.
        /// </summary>
        public static string CachedString188()
        {
            return DecodedStrings[188] ?? Decode(188, 7026, 23);
        }
        /// <summary>
        /// Slot 189 covers 7049 to 7084, 36 bytes, so slot 190 begins at 7085.
        /// </summary>
        public static string CachedString189()
        {
            return DecodedStrings[189] ?? Decode(189, 7049, 36);
        }
        /// <summary>
        /// Slot 190 covers 7085 to 7127, 43 bytes, and 7085 + 43 = 7128 starts slot 191.
        /// </summary>
        public static string CachedString190()
        {
            return DecodedStrings[190] ?? Decode(190, 7085, 43);
        }
        /// <summary>
        /// Slot 191 covers 7128 to 7183, 56 bytes, so slot 192 begins at 7184.
        /// </summary>
        public static string CachedString191()
        {
            return DecodedStrings[191] ?? Decode(191, 7128, 56);
        }
        /// <summary>
        /// Slot 192 covers 7184 to 7188, and slot 193 starts at 7189.
        /// </summary>
        public static string CachedString192()
        {
            return DecodedStrings[192] ?? Decode(192, 7184, 5);
        }
        /// <summary>
        /// Slot 193 is one byte at 7189, so slot 194 begins at 7190.
        /// </summary>
        public static string CachedString193()
        {
            return DecodedStrings[193] ?? Decode(193, 7189, 1);
        }
        /// <summary>
        /// Slot 194 covers 7190 to 7242, 53 bytes, and 7190 + 53 = 7243 starts slot 195.
        /// </summary>
        public static string CachedString194()
        {
            return DecodedStrings[194] ?? Decode(194, 7190, 53);
        }
        /// <summary>
        /// Slot 195 covers 7243 to 7245, three bytes, so slot 196 begins at 7246.
        /// </summary>
        public static string CachedString195()
        {
            return DecodedStrings[195] ?? Decode(195, 7243, 3);
        }
        /// <summary>
        /// Slot 196 covers 7246 to 7251, and 7246 + 6 = 7252 starts slot 197.
        /// </summary>
        public static string CachedString196()
        {
            return DecodedStrings[196] ?? Decode(196, 7246, 6);
        }
        /// <summary>
        /// Slot 197 covers 7252 to 7255, so slot 198 begins at 7256.
        /// </summary>
        public static string CachedString197()
        {
            return DecodedStrings[197] ?? Decode(197, 7252, 4);
        }
        /// <summary>
        /// Slot 198 covers 7256 to 7260, and 7256 + 5 = 7261 starts slot 199.
        /// </summary>
        public static string CachedString198()
        {
            return DecodedStrings[198] ?? Decode(198, 7256, 5);
        }
        /// <summary>
        /// Slot 199 covers 7261 to 7268, so slot 200 begins at 7269.
        /// </summary>
        public static string CachedString199()
        {
            return DecodedStrings[199] ?? Decode(199, 7261, 8);
        }
        /// <summary>
        /// Slot 200 covers 7269 to 7282, 14 bytes, and 7269 + 14 = 7283 starts slot 201.
        /// </summary>
        public static string CachedString200()
        {
            return DecodedStrings[200] ?? Decode(200, 7269, 14);
        }
        /// <summary>
        /// Slot 201 covers 7283 to 7305, so slot 202 begins at 7306.
        /// </summary>
        public static string CachedString201()
        {
            return DecodedStrings[201] ?? Decode(201, 7283, 23);
        }
        /// <summary>
        /// Slot 202 covers 7306 to 7308, and slot 203 starts at 7309.
        /// </summary>
        public static string CachedString202()
        {
            return DecodedStrings[202] ?? Decode(202, 7306, 3);
        }
        /// <summary>
        /// Slot 203 covers 7309 to 7319, and 7309 + 11 = 7320 starts slot 204.
        /// </summary>
        public static string CachedString203()
        {
            return DecodedStrings[203] ?? Decode(203, 7309, 11);
        }
        /// <summary>
        /// Slot 204 covers 7320 to 7344, 25 bytes, so slot 205 begins at 7345.
        /// </summary>
        public static string CachedString204()
        {
            return DecodedStrings[204] ?? Decode(204, 7320, 25);
        }
        /// <summary>
        /// Slot 205 covers 7345 to 7367, and 7345 + 23 = 7368 starts slot 206.
        /// </summary>
        public static string CachedString205()
        {
            return DecodedStrings[205] ?? Decode(205, 7345, 23);
        }
        /// <summary>
        /// Slot 206 covers 7368 to 7401, 34 bytes, so slot 207 begins at 7402.
        /// </summary>
        public static string CachedString206()
        {
            return DecodedStrings[206] ?? Decode(206, 7368, 34);
        }
        /// <summary>
        /// Slot 207 covers 7402 to 7409, and slot 208 starts at 7410.
        /// </summary>
        public static string CachedString207()
        {
            return DecodedStrings[207] ?? Decode(207, 7402, 8);
        }
        /// <summary>
        /// Slot 208 covers 7410 to 7413, so slot 209 begins at 7414.
        /// </summary>
        public static string CachedString208()
        {
            return DecodedStrings[208] ?? Decode(208, 7410, 4);
        }
        /// <summary>
        /// Slot 209 covers 7414 to 7421, and 7414 + 8 = 7422 starts slot 210.
        /// </summary>
        public static string CachedString209()
        {
            return DecodedStrings[209] ?? Decode(209, 7414, 8);
        }
        /// <summary>
        /// Slot 210 covers 7422 to 7433, so slot 211 begins at 7434.
        /// </summary>
        public static string CachedString210()
        {
            return DecodedStrings[210] ?? Decode(210, 7422, 12);
        }
        /// <summary>
        /// Slot 211 covers 7434 to 7436, and slot 212 starts at 7437.
        /// </summary>
        public static string CachedString211()
        {
            return DecodedStrings[211] ?? Decode(211, 7434, 3);
        }
        /// <summary>
        /// Slot 212 covers 7437 to 7446, so slot 213 begins at 7447.
        /// </summary>
        public static string CachedString212()
        {
            return DecodedStrings[212] ?? Decode(212, 7437, 10);
        }
        /// <summary>
        /// Slot 213 covers 7447 to 7460, and 7447 + 14 = 7461 starts slot 214.
        /// </summary>
        public static string CachedString213()
        {
            return DecodedStrings[213] ?? Decode(213, 7447, 14);
        }
        /// <summary>
        /// Slot 214 covers 7461 to 7467, so slot 215 begins at 7468.
        /// </summary>
        public static string CachedString214()
        {
            return DecodedStrings[214] ?? Decode(214, 7461, 7);
        }
        /// <summary>
        /// Slot 215 covers 7468 to 7481, 14 bytes like slot 213, and slot 216 starts at 7482.
        /// </summary>
        public static string CachedString215()
        {
            return DecodedStrings[215] ?? Decode(215, 7468, 14);
        }
        /// <summary>
        /// Slot 216 covers 7482 to 7498, 17 bytes, so slot 217 begins at 7499.
        /// </summary>
        public static string CachedString216()
        {
            return DecodedStrings[216] ?? Decode(216, 7482, 17);
        }
        /// <summary>
        /// Slot 217 covers 7499 to 7507, and 7499 + 9 = 7508 starts slot 218.
        /// </summary>
        public static string CachedString217()
        {
            return DecodedStrings[217] ?? Decode(217, 7499, 9);
        }
        /// <summary>
        /// Slot 218 covers 7508 to 7515, so slot 219 begins at 7516.
        /// </summary>
        public static string CachedString218()
        {
            return DecodedStrings[218] ?? Decode(218, 7508, 8);
        }
        /// <summary>
        /// Slot 219 covers 7516 to 7519, and slot 220 starts at 7520.
        /// </summary>
        public static string CachedString219()
        {
            return DecodedStrings[219] ?? Decode(219, 7516, 4);
        }
        /// <summary>
        /// Slot 220 covers 7520 to 7525, so slot 221 begins at 7526.
        /// </summary>
        public static string CachedString220()
        {
            return DecodedStrings[220] ?? Decode(220, 7520, 6);
        }
        /// <summary>
        /// Slot 221 covers 7526 to 7530, and 7526 + 5 = 7531 starts slot 222.
        /// </summary>
        public static string CachedString221()
        {
            return DecodedStrings[221] ?? Decode(221, 7526, 5);
        }
        /// <summary>
        /// Slot 222 covers 7531 to 7540, so slot 223 begins at 7541.
        /// </summary>
        public static string CachedString222()
        {
            return DecodedStrings[222] ?? Decode(222, 7531, 10);
        }
        /// <summary>
        /// Slot 223 covers 7541 to 7554, and 7541 + 14 = 7555 starts slot 224.
        /// </summary>
        public static string CachedString223()
        {
            return DecodedStrings[223] ?? Decode(223, 7541, 14);
        }
        /// <summary>
        /// Slot 224 covers 7555 to 7557, so slot 225 begins at 7558.
        /// </summary>
        public static string CachedString224()
        {
            return DecodedStrings[224] ?? Decode(224, 7555, 3);
        }
        /// <summary>
        /// Slot 225 covers 7558 to 7564, and slot 226 starts at 7565.
        /// </summary>
        public static string CachedString225()
        {
            return DecodedStrings[225] ?? Decode(225, 7558, 7);
        }
        /// <summary>
        /// Slot 226 covers 7565 to 7574, so slot 227 begins at 7575.
        /// </summary>
        public static string CachedString226()
        {
            return DecodedStrings[226] ?? Decode(226, 7565, 10);
        }
        /// <summary>
        /// Slot 227 covers 7575 to 7597, 23 bytes, and 7575 + 23 = 7598 starts slot 228.
        /// </summary>
        public static string CachedString227()
        {
            return DecodedStrings[227] ?? Decode(227, 7575, 23);
        }
        /// <summary>
        /// Slot 228 covers 7598 to 7611, so slot 229 begins at 7612.
        /// </summary>
        public static string CachedString228()
        {
            return DecodedStrings[228] ?? Decode(228, 7598, 14);
        }
        /// <summary>
        /// Slot 229 covers 7612 to 7636, 25 bytes, and 7612 + 25 = 7637 starts slot 230.
        /// </summary>
        public static string CachedString229()
        {
            return DecodedStrings[229] ?? Decode(229, 7612, 25);
        }
        /// <summary>
        /// Slot 230 covers 7637 to 7648, so slot 231 begins at 7649.
        /// </summary>
        public static string CachedString230()
        {
            return DecodedStrings[230] ?? Decode(230, 7637, 12);
        }
        /// <summary>
        /// Slot 231 covers 7649 to 7675, 27 bytes, and 7649 + 27 = 7676 starts slot 232.
        /// </summary>
        public static string CachedString231()
        {
            return DecodedStrings[231] ?? Decode(231, 7649, 27);
        }
        /// <summary>
        /// Slot 232 covers 7676 to 7680, so slot 233 begins at 7681.
        /// </summary>
        public static string CachedString232()
        {
            return DecodedStrings[232] ?? Decode(232, 7676, 5);
        }
        /// <summary>
        /// Slots 233 and 234 are four bytes each, at 7681 and 7685, so slot 235 starts at 7689.
        /// </summary>
        public static string CachedString233()
        {
            return DecodedStrings[233] ?? Decode(233, 7681, 4);
        }
        public static string CachedString234()
        {
            return DecodedStrings[234] ?? Decode(234, 7685, 4);
        }
        /// <summary>
        /// Slot 235 covers 7689 to 7702, and 7689 + 14 = 7703 starts slot 236.
        /// </summary>
        public static string CachedString235()
        {
            return DecodedStrings[235] ?? Decode(235, 7689, 14);
        }
        /// <summary>
        /// Slot 236 covers 7703 to 7723, so slot 237 begins at 7724.
        /// </summary>
        public static string CachedString236()
        {
            return DecodedStrings[236] ?? Decode(236, 7703, 21);
        }
        /// <summary>
        /// Slot 237 covers 7724 to 7748, and 7724 + 25 = 7749 starts slot 238.
        /// </summary>
        public static string CachedString237()
        {
            return DecodedStrings[237] ?? Decode(237, 7724, 25);
        }
        /// <summary>
        /// Slot 238 covers 7749 to 7785, 37 bytes, so slot 239 begins at 7786.
        /// </summary>
        public static string CachedString238()
        {
            return DecodedStrings[238] ?? Decode(238, 7749, 37);
        }
        /// <summary>
        /// Slot 239 covers 7786 to 7817, and 7786 + 32 = 7818 starts slot 240.
        /// </summary>
        public static string CachedString239()
        {
            return DecodedStrings[239] ?? Decode(239, 7786, 32);
        }
        /// <summary>
        /// Slot 240 covers 7818 to 7865, 48 bytes, so slot 241 begins at 7866.
        /// </summary>
        public static string CachedString240()
        {
            return DecodedStrings[240] ?? Decode(240, 7818, 48);
        }
        /// <summary>
        /// Slot 241 covers 7866 to 7874, and slot 242 starts at 7875.
        /// </summary>
        public static string CachedString241()
        {
            return DecodedStrings[241] ?? Decode(241, 7866, 9);
        }
        /// <summary>
        /// Slot 242 covers 7875 to 7895, so slot 243 begins at 7896.
        /// </summary>
        public static string CachedString242()
        {
            return DecodedStrings[242] ?? Decode(242, 7875, 21);
        }
        /// <summary>
        /// Slot 243 covers 7896 to 7902, and 7896 + 7 = 7903 starts slot 244.
        /// </summary>
        public static string CachedString243()
        {
            return DecodedStrings[243] ?? Decode(243, 7896, 7);
        }
        /// <summary>
        /// Slot 244 covers 7903 to 7915, so slot 245 begins at 7916.
        /// </summary>
        public static string CachedString244()
        {
            return DecodedStrings[244] ?? Decode(244, 7903, 13);
        }
        /// <summary>
        /// Slot 245 covers 7916 to 7921, and slot 246 starts at 7922.
        /// </summary>
        public static string CachedString245()
        {
            return DecodedStrings[245] ?? Decode(245, 7916, 6);
        }
        /// <summary>
        /// Slot 246 covers 7922 to 7933, so slot 247 begins at 7934.
        /// </summary>
        public static string CachedString246()
        {
            return DecodedStrings[246] ?? Decode(246, 7922, 12);
        }
        /// <summary>
        /// Slots 247 and 248 are three bytes each, at 7934 and 7937, so slot 249 starts at 7940.
        /// </summary>
        public static string CachedString247()
        {
            return DecodedStrings[247] ?? Decode(247, 7934, 3);
        }
        public static string CachedString248()
        {
            return DecodedStrings[248] ?? Decode(248, 7937, 3);
        }
        /// <summary>
        /// Slot 249 covers 7940 to 7947, and 7940 + 8 = 7948 starts slot 250.
        /// </summary>
        public static string CachedString249()
        {
            return DecodedStrings[249] ?? Decode(249, 7940, 8);
        }
        /// <summary>
        /// Slot 250 covers 7948 to 7959, so slot 251 begins at 7960.
        /// </summary>
        public static string CachedString250()
        {
            return DecodedStrings[250] ?? Decode(250, 7948, 12);
        }
        /// <summary>
        /// Slot 251 covers 7960 to 7996, 37 bytes, and 7960 + 37 = 7997 starts slot 252.
        /// </summary>
        public static string CachedString251()
        {
            return DecodedStrings[251] ?? Decode(251, 7960, 37);
        }
        /// <summary>
        /// Slot 252 covers 7997 to 8000, so slot 253 begins at 8001.
        /// </summary>
        public static string CachedString252()
        {
            return DecodedStrings[252] ?? Decode(252, 7997, 4);
        }
        /// <summary>
        /// Slot 253 covers 8001 to 8038, 38 bytes, and 8001 + 38 = 8039 starts slot 254.
        /// </summary>
        public static string CachedString253()
        {
            return DecodedStrings[253] ?? Decode(253, 8001, 38);
        }
        /// <summary>
        /// Slot 254 covers 8039 to 8063, so slot 255 begins at 8064.
        /// </summary>
        public static string CachedString254()
        {
            return DecodedStrings[254] ?? Decode(254, 8039, 25);
        }
        /// <summary>
        /// Slot 255 covers 8064 to 8100, and 8064 + 37 = 8101 starts slot 256.
        /// </summary>
        public static string CachedString255()
        {
            return DecodedStrings[255] ?? Decode(255, 8064, 37);
        }
        /// <summary>
        /// Slot 256 covers 8101 to 8130, so slot 257 begins at 8131.
        /// </summary>
        public static string CachedString256()
        {
            return DecodedStrings[256] ?? Decode(256, 8101, 30);
        }
        /// <summary>
        /// Slot 257 covers 8131 to 8173, 43 bytes, and 8131 + 43 = 8174 starts slot 258.
        /// </summary>
        public static string CachedString257()
        {
            return DecodedStrings[257] ?? Decode(257, 8131, 43);
        }
        /// <summary>
        /// Slot 258 covers 8174 to 8189, so slot 259 begins at 8190.
        /// </summary>
        public static string CachedString258()
        {
            return DecodedStrings[258] ?? Decode(258, 8174, 16);
        }
        /// <summary>
        /// Slot 259 covers 8190 to 8210, and 8190 + 21 = 8211 starts slot 260.
        /// </summary>
        public static string CachedString259()
        {
            return DecodedStrings[259] ?? Decode(259, 8190, 21);
        }
        /// <summary>
        /// Slot 260 covers 8211 to 8233, so slot 261 begins at 8234.
        /// </summary>
        public static string CachedString260()
        {
            return DecodedStrings[260] ?? Decode(260, 8211, 23);
        }
        /// <summary>
        /// Slot 261 covers 8234 to 8261, and 8234 + 28 = 8262 starts slot 262.
        /// </summary>
        public static string CachedString261()
        {
            return DecodedStrings[261] ?? Decode(261, 8234, 28);
        }
        /// <summary>
        /// Slot 262 covers 8262 to 8273, so slot 263 begins at 8274.
        /// </summary>
        public static string CachedString262()
        {
            return DecodedStrings[262] ?? Decode(262, 8262, 12);
        }
        /// <summary>
        /// Slot 263 covers 8274 to 8291, and 8274 + 18 = 8292 starts slot 264.
        /// </summary>
        public static string CachedString263()
        {
            return DecodedStrings[263] ?? Decode(263, 8274, 18);
        }
        /// <summary>
        /// Slot 264 covers 8292 to 8295, so slot 265 begins at 8296.
        /// </summary>
        public static string CachedString264()
        {
            return DecodedStrings[264] ?? Decode(264, 8292, 4);
        }
        /// <summary>
        /// Slot 265 covers 8296 to 8310, and 8296 + 15 = 8311 starts slot 266.
        /// </summary>
        public static string CachedString265()
        {
            return DecodedStrings[265] ?? Decode(265, 8296, 15);
        }
        /// <summary>
        /// Slot 266 covers 8311 to 8316, so slot 267 begins at 8317.
        /// </summary>
        public static string CachedString266()
        {
            return DecodedStrings[266] ?? Decode(266, 8311, 6);
        }
        /// <summary>
        /// Slot 267 is one byte at 8317, so slot 268 starts at 8318.
        /// </summary>
        public static string CachedString267()
        {
            return DecodedStrings[267] ?? Decode(267, 8317, 1);
        }
        /// <summary>
        /// Slot 268 covers 8318 to 8323, and 8318 + 6 = 8324 starts slot 269.
        /// </summary>
        public static string CachedString268()
        {
            return DecodedStrings[268] ?? Decode(268, 8318, 6);
        }
        /// <summary>
        /// Slot 269 covers 8324 to 8328, so slot 270 begins at 8329.
        /// </summary>
        public static string CachedString269()
        {
            return DecodedStrings[269] ?? Decode(269, 8324, 5);
        }
        /// <summary>
        /// Slot 270 covers 8329 to 8335, and 8329 + 7 = 8336 starts slot 271.
        /// </summary>
        public static string CachedString270()
        {
            return DecodedStrings[270] ?? Decode(270, 8329, 7);
        }
        /// <summary>
        /// Slot 271 covers 8336 to 8347, so slot 272 begins at 8348.
        /// </summary>
        public static string CachedString271()
        {
            return DecodedStrings[271] ?? Decode(271, 8336, 12);
        }
        /// <summary>
        /// Slot 272 covers 8348 to 8354, and 8348 + 7 = 8355 starts slot 273.
        /// </summary>
        public static string CachedString272()
        {
            return DecodedStrings[272] ?? Decode(272, 8348, 7);
        }
        /// <summary>
        /// Slot 273 covers 8355 to 8387, 33 bytes, so slot 274 begins at 8388.
        /// </summary>
        public static string CachedString273()
        {
            return DecodedStrings[273] ?? Decode(273, 8355, 33);
        }
        /// <summary>
        /// Slot 274 covers 8388 to 8433, 46 bytes, and 8388 + 46 = 8434 starts slot 275.
        /// </summary>
        public static string CachedString274()
        {
            return DecodedStrings[274] ?? Decode(274, 8388, 46);
        }
        /// <summary>
        /// Slot 275 covers 8434 to 8462, so slot 276 begins at 8463.
        /// </summary>
        public static string CachedString275()
        {
            return DecodedStrings[275] ?? Decode(275, 8434, 29);
        }
        /// <summary>
        /// Slot 276 covers 8463 to 8503, 41 bytes, and 8463 + 41 = 8504 starts slot 277.
        /// </summary>
        public static string CachedString276()
        {
            return DecodedStrings[276] ?? Decode(276, 8463, 41);
        }
        /// <summary>
        /// Slot 277 covers 8504 to 8521, so slot 278 begins at 8522.
        /// </summary>
        public static string CachedString277()
        {
            return DecodedStrings[277] ?? Decode(277, 8504, 18);
        }
        /// <summary>
        /// Slot 278 covers 8522 to 8552, 31 bytes, and 8522 + 31 = 8553 starts slot 279.
        /// </summary>
        public static string CachedString278()
        {
            return DecodedStrings[278] ?? Decode(278, 8522, 31);
        }
        /// <summary>
        /// Slot 279 covers 8553 to 8569, so slot 280 begins at 8570.
        /// </summary>
        public static string CachedString279()
        {
            return DecodedStrings[279] ?? Decode(279, 8553, 17);
        }
        /// <summary>
        /// Slot 280 covers 8570 to 8591, and 8570 + 22 = 8592 starts slot 281.
        /// </summary>
        public static string CachedString280()
        {
            return DecodedStrings[280] ?? Decode(280, 8570, 22);
        }
        /// <summary>
        /// Slot 281 covers 8592 to 8596, so slot 282 begins at 8597.
        /// </summary>
        public static string CachedString281()
        {
            return DecodedStrings[281] ?? Decode(281, 8592, 5);
        }
        /// <summary>
        /// Slot 282 covers 8597 to 8609, and 8597 + 13 = 8610 starts slot 283.
        /// </summary>
        public static string CachedString282()
        {
            return DecodedStrings[282] ?? Decode(282, 8597, 13);
        }
        /// <summary>
        /// Slot 283 covers 8610 to 8618, so slot 284 begins at 8619.
        /// </summary>
        public static string CachedString283()
        {
            return DecodedStrings[283] ?? Decode(283, 8610, 9);
        }
        /// <summary>
        /// Slot 284 covers 8619 to 8632, and 8619 + 14 = 8633 starts slot 285.
        /// </summary>
        public static string CachedString284()
        {
            return DecodedStrings[284] ?? Decode(284, 8619, 14);
        }
        /// <summary>
        /// Slot 285 covers 8633 to 8635, three bytes, so slot 286 begins at 8636.
        /// </summary>
        public static string CachedString285()
        {
            return DecodedStrings[285] ?? Decode(285, 8633, 3);
        }
        /// <summary>
        /// Slot 286 covers 8636 to 8665, and 8636 + 30 = 8666 starts slot 287.
        /// </summary>
        public static string CachedString286()
        {
            return DecodedStrings[286] ?? Decode(286, 8636, 30);
        }
        /// <summary>
        /// Slot 287 covers 8666 to 8714, 49 bytes, so slot 288 begins at 8715.
        /// </summary>
        public static string CachedString287()
        {
            return DecodedStrings[287] ?? Decode(287, 8666, 49);
        }
        /// <summary>
        /// Slot 288 covers 8715 to 8734, and 8715 + 20 = 8735 starts slot 289.
        /// </summary>
        public static string CachedString288()
        {
            return DecodedStrings[288] ?? Decode(288, 8715, 20);
        }
        /// <summary>
        /// Slot 289 covers 8735 to 8743, so slot 290 begins at 8744.
        /// </summary>
        public static string CachedString289()
        {
            return DecodedStrings[289] ?? Decode(289, 8735, 9);
        }
        /// <summary>
        /// Slot 290 covers 8744 to 8756, and 8744 + 13 = 8757 starts slot 291.
        /// </summary>
        public static string CachedString290()
        {
            return DecodedStrings[290] ?? Decode(290, 8744, 13);
        }
        /// <summary>
        /// Slot 291 covers 8757 to 8759, so slot 292 begins at 8760.
        /// </summary>
        public static string CachedString291()
        {
            return DecodedStrings[291] ?? Decode(291, 8757, 3);
        }
        /// <summary>
        /// Slot 292 covers 8760 to 8766, and 8760 + 7 = 8767 starts slot 293.
        /// </summary>
        public static string CachedString292()
        {
            return DecodedStrings[292] ?? Decode(292, 8760, 7);
        }
        /// <summary>
        /// Slots 293 and 294 are four bytes each, at 8767 and 8771, so slot 295 starts at 8775.
        /// </summary>
        public static string CachedString293()
        {
            return DecodedStrings[293] ?? Decode(293, 8767, 4);
        }
        public static string CachedString294()
        {
            return DecodedStrings[294] ?? Decode(294, 8771, 4);
        }
        /// <summary>
        /// Slots 295, 296 and 297 are 12 bytes each, at 8775, 8787 and 8799, so slot 298 starts at
        /// 8811.
        /// </summary>
        public static string CachedString295()
        {
            return DecodedStrings[295] ?? Decode(295, 8775, 12);
        }
        public static string CachedString296()
        {
            return DecodedStrings[296] ?? Decode(296, 8787, 12);
        }
        public static string CachedString297()
        {
            return DecodedStrings[297] ?? Decode(297, 8799, 12);
        }
        /// <summary>
        /// Slot 298 covers 8811 to 8839, 29 bytes, and 8811 + 29 = 8840 starts slot 299.
        /// </summary>
        public static string CachedString298()
        {
            return DecodedStrings[298] ?? Decode(298, 8811, 29);
        }
        /// <summary>
        /// Slot 299 covers 8840 to 8858, so slot 300 begins at 8859.
        /// </summary>
        public static string CachedString299()
        {
            return DecodedStrings[299] ?? Decode(299, 8840, 19);
        }
        /// <summary>
        /// Slot 300 covers 8859 to 8897, 39 bytes, and 8859 + 39 = 8898 starts slot 301.
        /// </summary>
        public static string CachedString300()
        {
            return DecodedStrings[300] ?? Decode(300, 8859, 39);
        }
        /// <summary>
        /// Slot 301 covers 8898 to 8920, so slot 302 begins at 8921.
        /// </summary>
        public static string CachedString301()
        {
            return DecodedStrings[301] ?? Decode(301, 8898, 23);
        }
        /// <summary>
        /// Slot 302 covers 8921 to 8941, and 8921 + 21 = 8942 starts slot 303.
        /// </summary>
        public static string CachedString302()
        {
            return DecodedStrings[302] ?? Decode(302, 8921, 21);
        }
        /// <summary>
        /// Slot 303 covers 8942 to 8949, so slot 304 begins at 8950.
        /// </summary>
        public static string CachedString303()
        {
            return DecodedStrings[303] ?? Decode(303, 8942, 8);
        }
        /// <summary>
        /// Slot 304 covers 8950 to 8959, and 8950 + 10 = 8960 starts slot 305.
        /// </summary>
        public static string CachedString304()
        {
            return DecodedStrings[304] ?? Decode(304, 8950, 10);
        }
        /// <summary>
        /// Slots 305 and 306 are six bytes each, at 8960 and 8966, so slot 307 starts at 8972.
        /// </summary>
        public static string CachedString305()
        {
            return DecodedStrings[305] ?? Decode(305, 8960, 6);
        }
        public static string CachedString306()
        {
            return DecodedStrings[306] ?? Decode(306, 8966, 6);
        }
        /// <summary>
        /// Slot 307 covers 8972 to 8983, and 8972 + 12 = 8984 starts slot 308.
        /// </summary>
        public static string CachedString307()
        {
            return DecodedStrings[307] ?? Decode(307, 8972, 12);
        }
        /// <summary>
        /// Slot 308 covers 8984 to 9000, so slot 309 begins at 9001.
        /// </summary>
        public static string CachedString308()
        {
            return DecodedStrings[308] ?? Decode(308, 8984, 17);
        }
        /// <summary>
        /// Slot 309 covers 9001 to 9019, and 9001 + 19 = 9020 starts slot 310.
        /// </summary>
        public static string CachedString309()
        {
            return DecodedStrings[309] ?? Decode(309, 9001, 19);
        }
        /// <summary>
        /// Slot 310 covers 9020 to 9049, so slot 311 begins at 9050.
        /// </summary>
        public static string CachedString310()
        {
            return DecodedStrings[310] ?? Decode(310, 9020, 30);
        }
        /// <summary>
        /// Slot 311 covers 9050 to 9080, 31 bytes, and 9050 + 31 = 9081 starts slot 312.
        /// </summary>
        public static string CachedString311()
        {
            return DecodedStrings[311] ?? Decode(311, 9050, 31);
        }
        /// <summary>
        /// Slot 312 covers 9081 to 9140, 60 bytes, so slot 313 begins at 9141.
        /// </summary>
        public static string CachedString312()
        {
            return DecodedStrings[312] ?? Decode(312, 9081, 60);
        }
        /// <summary>
        /// Slot 313 covers 9141 to 9145, and 9141 + 5 = 9146 starts slot 314.
        /// </summary>
        public static string CachedString313()
        {
            return DecodedStrings[313] ?? Decode(313, 9141, 5);
        }
        /// <summary>
        /// Slots 314 and 315 are 15 bytes each, at 9146 and 9161, so slot 316 starts at 9176.
        /// </summary>
        public static string CachedString314()
        {
            return DecodedStrings[314] ?? Decode(314, 9146, 15);
        }
        public static string CachedString315()
        {
            return DecodedStrings[315] ?? Decode(315, 9161, 15);
        }
        /// <summary>
        /// Slot 316 is one byte at 9176, so slot 317 begins at 9177.
        /// </summary>
        public static string CachedString316()
        {
            return DecodedStrings[316] ?? Decode(316, 9176, 1);
        }
        /// <summary>
        /// Slot 317 covers 9177 to 9178, and slot 318 starts at 9179.
        /// </summary>
        public static string CachedString317()
        {
            return DecodedStrings[317] ?? Decode(317, 9177, 2);
        }
        /// <summary>
        /// Slot 318 covers 9179 to 9205, 27 bytes, so slot 319 begins at 9206.
        /// </summary>
        public static string CachedString318()
        {
            return DecodedStrings[318] ?? Decode(318, 9179, 27);
        }
        /// <summary>
        /// Slot 319 covers 9206 to 9250, 45 bytes, and 9206 + 45 = 9251 starts slot 320.
        /// </summary>
        public static string CachedString319()
        {
            return DecodedStrings[319] ?? Decode(319, 9206, 45);
        }
        /// <summary>
        /// Slot 320 covers 9251 to 9276, so slot 321 begins at 9277.
        /// </summary>
        public static string CachedString320()
        {
            return DecodedStrings[320] ?? Decode(320, 9251, 26);
        }
        /// <summary>
        /// Slot 321 covers 9277 to 9309, 33 bytes, and 9277 + 33 = 9310 starts slot 322.
        /// </summary>
        public static string CachedString321()
        {
            return DecodedStrings[321] ?? Decode(321, 9277, 33);
        }
        /// <summary>
        /// Slot 322 covers 9310 to 9316, so slot 323 begins at 9317.
        /// </summary>
        public static string CachedString322()
        {
            return DecodedStrings[322] ?? Decode(322, 9310, 7);
        }
        /// <summary>
        /// Slot 323 covers 9317 to 9326, and 9317 + 10 = 9327 starts slot 324.
        /// </summary>
        public static string CachedString323()
        {
            return DecodedStrings[323] ?? Decode(323, 9317, 10);
        }
        /// <summary>
        /// Slot 324 covers 9327 to 9329, so slot 325 begins at 9330.
        /// </summary>
        public static string CachedString324()
        {
            return DecodedStrings[324] ?? Decode(324, 9327, 3);
        }
        /// <summary>
        /// Slot 325 covers 9330 to 9367, 38 bytes, and 9330 + 38 = 9368 starts slot 326.
        /// </summary>
        public static string CachedString325()
        {
            return DecodedStrings[325] ?? Decode(325, 9330, 38);
        }
        /// <summary>
        /// Slot 326 covers 9368 to 9437, 70 bytes, the longest slice after slot 62, so slot 327
        /// begins at 9438.
        /// </summary>
        public static string CachedString326()
        {
            return DecodedStrings[326] ?? Decode(326, 9368, 70);
        }
        /// <summary>
        /// Slot 327 covers 9438 to 9441, and slot 328 starts at 9442.
        /// </summary>
        public static string CachedString327()
        {
            return DecodedStrings[327] ?? Decode(327, 9438, 4);
        }
        /// <summary>
        /// Slot 328 covers 9442 to 9443, two bytes, so slot 329 begins at 9444.
        /// </summary>
        public static string CachedString328()
        {
            return DecodedStrings[328] ?? Decode(328, 9442, 2);
        }
        /// <summary>
        /// Slot 329 covers 9444 to 9454, and 9444 + 11 = 9455 starts slot 330.
        /// </summary>
        public static string CachedString329()
        {
            return DecodedStrings[329] ?? Decode(329, 9444, 11);
        }
        /// <summary>
        /// Slot 330 covers 9455 to 9473, so slot 331 begins at 9474.
        /// </summary>
        public static string CachedString330()
        {
            return DecodedStrings[330] ?? Decode(330, 9455, 19);
        }
        /// <summary>
        /// Slot 331 covers 9474 to 9479, and 9474 + 6 = 9480 starts slot 332.
        /// </summary>
        public static string CachedString331()
        {
            return DecodedStrings[331] ?? Decode(331, 9474, 6);
        }
        /// <summary>
        /// Slot 332 covers 9480 to 9487, so slot 333 begins at 9488.
        /// </summary>
        public static string CachedString332()
        {
            return DecodedStrings[332] ?? Decode(332, 9480, 8);
        }
        /// <summary>
        /// Slot 333 covers 9488 to 9492, and slot 334 starts at 9493.
        /// </summary>
        public static string CachedString333()
        {
            return DecodedStrings[333] ?? Decode(333, 9488, 5);
        }
        /// <summary>
        /// Slot 334 covers 9493 to 9502, so slot 335 begins at 9503.
        /// </summary>
        public static string CachedString334()
        {
            return DecodedStrings[334] ?? Decode(334, 9493, 10);
        }
        /// <summary>
        /// Slot 335 covers 9503 to 9507, and slot 336 starts at 9508.
        /// </summary>
        public static string CachedString335()
        {
            return DecodedStrings[335] ?? Decode(335, 9503, 5);
        }
        /// <summary>
        /// Slot 336 covers 9508 to 9517, so slot 337 begins at 9518.
        /// </summary>
        public static string CachedString336()
        {
            return DecodedStrings[336] ?? Decode(336, 9508, 10);
        }
        /// <summary>
        /// Slot 337 covers 9518 to 9519, and slot 338 starts at 9520.
        /// </summary>
        public static string CachedString337()
        {
            return DecodedStrings[337] ?? Decode(337, 9518, 2);
        }
        /// <summary>
        /// Slot 338 is one byte at 9520, so slot 339 begins at 9521.
        /// </summary>
        public static string CachedString338()
        {
            return DecodedStrings[338] ?? Decode(338, 9520, 1);
        }
        /// <summary>
        /// Slot 339 covers 9521 to 9543, and 9521 + 23 = 9544 starts slot 340.
        /// </summary>
        public static string CachedString339()
        {
            return DecodedStrings[339] ?? Decode(339, 9521, 23);
        }
        /// <summary>
        /// Slot 340 covers 9544 to 9580, 37 bytes, so slot 341 begins at 9581.
        /// </summary>
        public static string CachedString340()
        {
            return DecodedStrings[340] ?? Decode(340, 9544, 37);
        }
        /// <summary>
        /// Slot 341 covers 9581 to 9597, and 9581 + 17 = 9598 starts slot 342.
        /// </summary>
        public static string CachedString341()
        {
            return DecodedStrings[341] ?? Decode(341, 9581, 17);
        }
        /// <summary>
        /// Slot 342 covers 9598 to 9627, so slot 343 begins at 9628.
        /// </summary>
        public static string CachedString342()
        {
            return DecodedStrings[342] ?? Decode(342, 9598, 30);
        }
        /// <summary>
        /// Slot 343 covers 9628 to 9634, and 9628 + 7 = 9635 starts slot 344.
        /// </summary>
        public static string CachedString343()
        {
            return DecodedStrings[343] ?? Decode(343, 9628, 7);
        }
        /// <summary>
        /// Slot 344 covers 9635 to 9644, so slot 345 begins at 9645.
        /// </summary>
        public static string CachedString344()
        {
            return DecodedStrings[344] ?? Decode(344, 9635, 10);
        }
        /// <summary>
        /// Slot 345 covers 9645 to 9650, and slot 346 starts at 9651.
        /// </summary>
        public static string CachedString345()
        {
            return DecodedStrings[345] ?? Decode(345, 9645, 6);
        }
        /// <summary>
        /// Slot 346 covers 9651 to 9658, so slot 347 begins at 9659.
        /// </summary>
        public static string CachedString346()
        {
            return DecodedStrings[346] ?? Decode(346, 9651, 8);
        }
        /// <summary>
        /// Slot 347 covers 9659 to 9665, and 9659 + 7 = 9666 starts slot 348.
        /// </summary>
        public static string CachedString347()
        {
            return DecodedStrings[347] ?? Decode(347, 9659, 7);
        }
        /// <summary>
        /// Slot 348 covers 9666 to 9671, so slot 349 begins at 9672.
        /// </summary>
        public static string CachedString348()
        {
            return DecodedStrings[348] ?? Decode(348, 9666, 6);
        }
        /// <summary>
        /// Slot 349 covers 9672 to 9678, and 9672 + 7 = 9679 starts slot 350.
        /// </summary>
        public static string CachedString349()
        {
            return DecodedStrings[349] ?? Decode(349, 9672, 7);
        }
        /// <summary>
        /// Slot 350 covers 9679 to 9710, 32 bytes, so slot 351 begins at 9711.
        /// </summary>
        public static string CachedString350()
        {
            return DecodedStrings[350] ?? Decode(350, 9679, 32);
        }
        /// <summary>
        /// Slot 351 covers 9711 to 9752, 42 bytes, and 9711 + 42 = 9753 starts slot 352.
        /// </summary>
        public static string CachedString351()
        {
            return DecodedStrings[351] ?? Decode(351, 9711, 42);
        }
        /// <summary>
        /// Slot 352 covers 9753 to 9759, so slot 353 begins at 9760.
        /// </summary>
        public static string CachedString352()
        {
            return DecodedStrings[352] ?? Decode(352, 9753, 7);
        }
        /// <summary>
        /// Slot 353 covers 9760 to 9765, and slot 354 starts at 9766.
        /// </summary>
        public static string CachedString353()
        {
            return DecodedStrings[353] ?? Decode(353, 9760, 6);
        }
        /// <summary>
        /// Slots 354 and 355 are ten bytes each, at 9766 and 9776, so slot 356 starts at 9786.
        /// </summary>
        public static string CachedString354()
        {
            return DecodedStrings[354] ?? Decode(354, 9766, 10);
        }
        public static string CachedString355()
        {
            return DecodedStrings[355] ?? Decode(355, 9776, 10);
        }
        /// <summary>
        /// Slot 356 covers 9786 to 9788, three bytes, so slot 357 begins at 9789.
        /// </summary>
        public static string CachedString356()
        {
            return DecodedStrings[356] ?? Decode(356, 9786, 3);
        }
        /// <summary>
        /// Slot 357 covers 9789 to 9804, and 9789 + 16 = 9805 starts slot 358.
        /// </summary>
        public static string CachedString357()
        {
            return DecodedStrings[357] ?? Decode(357, 9789, 16);
        }
        /// <summary>
        /// Slot 358 covers 9805 to 9818, so slot 359 begins at 9819.
        /// </summary>
        public static string CachedString358()
        {
            return DecodedStrings[358] ?? Decode(358, 9805, 14);
        }
        /// <summary>
        /// Slot 359 covers 9819 to 9834, and 9819 + 16 = 9835 starts slot 360.
        /// </summary>
        public static string CachedString359()
        {
            return DecodedStrings[359] ?? Decode(359, 9819, 16);
        }
        /// <summary>
        /// Slot 360 covers 9835 to 9859, so slot 361 begins at 9860.
        /// </summary>
        public static string CachedString360()
        {
            return DecodedStrings[360] ?? Decode(360, 9835, 25);
        }
        /// <summary>
        /// Slot 361 covers 9860 to 9867, and slot 362 starts at 9868.
        /// </summary>
        public static string CachedString361()
        {
            return DecodedStrings[361] ?? Decode(361, 9860, 8);
        }
        /// <summary>
        /// Slot 362 covers 9868 to 9871, so slot 363 begins at 9872.
        /// </summary>
        public static string CachedString362()
        {
            return DecodedStrings[362] ?? Decode(362, 9868, 4);
        }
        /// <summary>
        /// Slot 363 covers 9872 to 9877, and 9872 + 6 = 9878 starts slot 364.
        /// </summary>
        public static string CachedString363()
        {
            return DecodedStrings[363] ?? Decode(363, 9872, 6);
        }
        /// <summary>
        /// Slot 364 covers 9878 to 9895, so slot 365 begins at 9896.
        /// </summary>
        public static string CachedString364()
        {
            return DecodedStrings[364] ?? Decode(364, 9878, 18);
        }
        /// <summary>
        /// Slot 365 covers 9896 to 9904, and 9896 + 9 = 9905 starts slot 366.
        /// </summary>
        public static string CachedString365()
        {
            return DecodedStrings[365] ?? Decode(365, 9896, 9);
        }
        /// <summary>
        /// Slots 366 and 367 are five bytes each, at 9905 and 9910, so slot 368 starts at 9915.
        /// </summary>
        public static string CachedString366()
        {
            return DecodedStrings[366] ?? Decode(366, 9905, 5);
        }
        public static string CachedString367()
        {
            return DecodedStrings[367] ?? Decode(367, 9910, 5);
        }
        /// <summary>
        /// Slot 368 covers 9915 to 9924, and 9915 + 10 = 9925 starts slot 369.
        /// </summary>
        public static string CachedString368()
        {
            return DecodedStrings[368] ?? Decode(368, 9915, 10);
        }
        /// <summary>
        /// Slot 369 covers 9925 to 9951, 27 bytes, so slot 370 begins at 9952.
        /// </summary>
        public static string CachedString369()
        {
            return DecodedStrings[369] ?? Decode(369, 9925, 27);
        }
        /// <summary>
        /// Slot 370 covers 9952 to 9995, 44 bytes, and 9952 + 44 = 9996 starts slot 371.
        /// </summary>
        public static string CachedString370()
        {
            return DecodedStrings[370] ?? Decode(370, 9952, 44);
        }
        /// <summary>
        /// Slot 371 covers 9996 to 10002, so slot 372 begins at 10003.
        /// </summary>
        public static string CachedString371()
        {
            return DecodedStrings[371] ?? Decode(371, 9996, 7);
        }
        /// <summary>
        /// Slot 372 covers 10003 to 10019, and 10003 + 17 = 10020 starts slot 373.
        /// </summary>
        public static string CachedString372()
        {
            return DecodedStrings[372] ?? Decode(372, 10003, 17);
        }
        /// <summary>
        /// Slot 373 covers 10020 to 10024. The accessor that continues at 10025 comes after the
        /// static constructor in the source, but that placement has no effect on the bytes it
        /// reads.
        /// </summary>
        public static string CachedString373()
        {
            return DecodedStrings[373] ?? Decode(373, 10020, 5);
        }
        /// <summary>
        /// The original string data is absent from this source, so EncodedBytes is a placeholder: the
        /// slice of slot N holds the token "sN" padded with '_' to the slice's length; a slice too short
        /// for its token holds "s", then a letter that tells it apart from the other too-short slices
        /// of its length (a, b, c, ... in slot order), padded with '_', never a cut number that reads
        /// as a number format; a 1-byte slice holds "s" and an empty one nothing.
        /// It holds none of the original text. DecodedStrings is left null slot by slot, as the
        /// pattern needs.
        /// </summary>
        static StringTable()
        {
            // The 3387 entries give indexes 0 to 3386, matching ur, the last accessor, which reads
            // index 3386. Every entry starts null, and the ?? checks treat null as not yet
            // decoded. A shorter array would make the higher accessors throw
            // IndexOutOfRangeException instead of decoding.
            DecodedStrings = new string[3387];
            // Encoding.ASCII writes one byte per character and replaces any non-ASCII character
            // with '?', so the offsets in the accessors stay correct only while every character in
            // the literal is ASCII. The + pieces are all literal constants, so the compiler joins
            // them into one string, and the source line breaks add no bytes. If this constructor
            // throws, every later use of the class fails with TypeInitializationException.
            EncodedBytes = Encoding.ASCII.GetBytes(
                "s0_____s1_________s2__s4__s5s6s7s8_____s9___s10____s11__sasbscs15sdsesfsgshsiss23___________________" +
                "___________________________________________________________________________________s24______________" +
                "_______________________________________________________________________________s25__________________" +
                "_________________________________________________________________________________s26________________" +
                "__________________________________________________________________________s27_______________________" +
                "____________________________________________________________________________________________________" +
                "_____________________________________________________________________________________s28____________" +
                "____________________________________________________________________________________________________" +
                "____________________________________________________________________________________________________" +
                "_________s29________________________________________________________________________________________" +
                "___________________s30______________________________________________________________________________" +
                "______________________________s31___________________________________________________________________" +
                "____________________________s32_____________________________________________________________________" +
                "________________________s33_________________________________________________________________________" +
                "__________________________________________s34_______________________________________________________" +
                "_________________________________________________________________________________s35________________" +
                "____________________________________________________________________________________________________" +
                "___________________s36______________________________________________________________________________" +
                "______________________s37___________________________________________________________________________" +
                "__________________________s38_______________________________________________________________________" +
                "__________________s39_______________________________________________________________________________" +
                "________________s40_________________________________________________________________________________" +
                "__________________s41_______________________________________________________________________________" +
                "___________________________s42______________________________________________________________________" +
                "__________________________________________________________s43_______________________________________" +
                "__________________________________________________________s44_______________________________________" +
                "_______________________________________________________________________s45__________________________" +
                "_________________________________________________________________________________s46________________" +
                "____________________________________________________________________________________________________" +
                "__________________s47_______________________________________________________________________________" +
                "______________________________________________________________________s48___________________________" +
                "_______________________________________________________________________s49__________________________" +
                "________________________________________________________________s50_________________________________" +
                "_______________________________________________________________________________s51__________________" +
                "__________________________________________________________________________s52_______________________" +
                "_______________________________________________________________________s53__________________________" +
                "__________________________________________________________________________________s54_______________" +
                "____________________________________________________________________________________________________" +
                "____________s55_____________________________________________________________________________________" +
                "________________s56_________________________________________________________________________________" +
                "_______________________________s57__________________________________________________________________" +
                "_____________________________________________________s58____________________________________________" +
                "______________________________________________________________s59___________________________________" +
                "___________________________________________s60______________________________________________________" +
                "_______________________________________________________________________s61__________________________" +
                "____________________________________________________________________________________s62_____________" +
                "____________________________________________________________________________________________________" +
                "_________s63_________s64_____s65________s66_______s67______s68_____s69_______s70_____s71___s72___s73" +
                "____s74__s75__s76____s77____s78_____s79_______s80_____________________s81___________________________" +
                "__________s82___________s83__________s84_________________________________________s85________________" +
                "___________________________________s86__________________________________s87_________________________" +
                "_________________s88_______________________________________________s89______________________________" +
                "_____________________s90__________________________________s91_______________________________________" +
                "_____________________s92_________________s93___________________s94__________________________________" +
                "_____s95___________________________________________s96____________s97________s98______s99______s100_" +
                "_____s101_s102s103______s104___s105_______s106___s107_____s108_______s109____s110____s111________s11" +
                "2__________s113_______________s114______________s115_______________________s116_____________________" +
                "______________________s117________________________s118_____________________________s119_____________" +
                "_______s120____________________________s121___________________s122______________________________s123" +
                "________________________________s124_________________________________________s125________________s12" +
                "6__________________s127_________________________s128______________________________s129______________" +
                "___________s130_________________________________s131_s132____________s133_____________s134__________" +
                "__s135___s136_____________s137_______________________s138__________________s139_____________________" +
                "___________s140_____s141_________________s142_______s143__________s144_________s145_________________" +
                "_______________________s146________________________s147_____________________s148__s149______sa_s151_" +
                "___________sss154___________s155_______________s156_________s157_______________________s158_________" +
                "___________________s159____________________________s160___s161______s162___s163______s164___________" +
                "____________s165___________________________________________s166_s167_sjsb_s170___________s171_______" +
                "__________s172s173____s174___________s175__________________________s176_____________s177____________" +
                "______________s178s179_s180___s181_________s182s183____s184_____s185________________________s186____" +
                "_________________s187_____s188___________________s189________________________________s190___________" +
                "____________________________s191____________________________________________________s192_ss194______" +
                "___________________________________________sc_s196__s197s198_s199____s200__________s201_____________" +
                "______sd_s203_______s204_____________________s205___________________s206____________________________" +
                "__s207____s208s209____s210________se_s212______s213__________s214___s215__________s216_____________s" +
                "217_____s218____s219s220__s221_s222______s223__________sf_s225___s226______s227___________________s2" +
                "28__________s229_____________________s230________s231_______________________s232_s233s234s235_______" +
                "___s236_________________s237_____________________s238_________________________________s239__________" +
                "__________________s240____________________________________________s241_____s242_________________s243" +
                "___s244_________s245__s246________sg_sh_s249____s250________s251_________________________________s25" +
                "2s253__________________________________s254_____________________s255________________________________" +
                "_s256__________________________s257_______________________________________s258____________s259______" +
                "___________s260___________________s261________________________s262________s263______________s264s265" +
                "___________s266__ss268__s269_s270___s271________s272___s273_____________________________s274________" +
                "__________________________________s275_________________________s276_________________________________" +
                "____s277______________s278___________________________s279_____________s280__________________s281_s28" +
                "2_________s283_____s284__________si_s286__________________________s287______________________________" +
                "_______________s288________________s289_____s290_________sj_s292___s293s294s295________s296________s" +
                "297________s298_________________________s299_______________s300___________________________________s3" +
                "01___________________s302_________________s303____s304______s305__s306__s307________s308____________" +
                "_s309_______________s310__________________________s311___________________________s312_______________" +
                "_________________________________________s313_s314___________s315___________ssks318_________________" +
                "______s319_________________________________________s320______________________s321___________________" +
                "__________s322___s323______sk_s325__________________________________s326____________________________" +
                "______________________________________s327sls329_______s330_______________s331__s332____s333_s334___" +
                "___s335_s336______smss339___________________s340_________________________________s341_____________s3" +
                "42__________________________s343___s344______s345__s346____s347___s348__s349___s350_________________" +
                "___________s351______________________________________s352___s353__s354______s355______sl_s357_______" +
                "_____s358__________s359____________s360_____________________s361____s362s363__s364______________s365" +
                "_____s366_s367_s368______s369_______________________s370________________________________________s371" +
                "___s372_____________s373_s374s375s376s377s378s379s380s381s382s383s384s385s386s387s388s389s390s391s39" +
                "2s393s394s399s400s401s402s403s404s405s406s415s421s422s423s428s433s452s453s454s461s474s475s476s477s47" +
                "8s479s480s481s482s483s484s485s486s487s488s489s490s491s492s493s494s495s496s497s498s499s500s501s502s50" +
                "3s504s505s506s507s508s509s510s511s512s513s514s515s516s517s518s519s520s521s522s523s524s525s526s527s52" +
                "8s529s530s531s532s533s534s535s536s537s538s539s540s541s542s543s544s545s546s547s554s556s559s563s564s56" +
                "5s566s577s578s579s580s581s582s583s584s585s586s587s588s589s590s591s592s593s594s595s596s597s598s599s60" +
                "0s601s602s603s604s605s606s656s657s658s659s725s726s783s800s839s840s844s853s854s855s856s857s858s859s86" +
                "0s861s862s863s864s865s866s867s868s869s870s871s872s873s874s875s876s877s878s879s880s881s882s883s884s88" +
                "5s886s887s888s889s890s891s892s893s894s895s896s897s898s899s900s901s902s903s904s905s906s907s908s909s91" +
                "0s911s912s913s914s915s916s917s918s919s920s921s922s923s939s940s975s1097s1098s1099s1100s1101s1102s1103" +
                "s1104s1105s1113s1191s1192s1193s1194s1195s1196s1197s1198s1199s1200s1201s1202s1203s1204s1205s1206s1207" +
                "s1208s1209s1210s1211s1212s1213s1214s1215s1216s1217s1218s1219s1220s1221s1262s1263s1264s1265s1266s1267" +
                "s1268s1269s1270s1271s1343s1344s1345s1346s1347s1348s1349s1350s1351s1352s1353s1354s1355s1356s1357s1358" +
                "s1359s1360s1361s1362s1363s1364s1365s1409s1853s1854s1872s1873s1874s1875s1876s1877s1878s1879s1880s1881" +
                "s1985s1986s1987s1988s1989s1990s1991s1992s1993s1994s1995s1996s1997s1998s1999s2042s2043s2044s2045s2046" +
                "s2047s2048s2049s2082s2094s2095s2096s2097s2098s2099s2108s2109s2110s2111s2112s2113s2114s2115s2116s2117" +
                "s2118s2119s2120s2121s2122s2123s2124s2125s2126s2127s2128s2129s2130s2131s2132s2133s2134s2195s2197s2204" +
                "s2205s2206s2207s2208s2209s2210s2211s2212s2213s2214s2215s2216s2217s2218s2219s2220s2221s2222s2223s2224" +
                "s2225s2226s2227s2228s2229s2230s2231s2232s2233s2234s2235s2236s2237s2238s2239s2240s2241s2242s2243s2244" +
                "s2245s2246s2247s2248s2249s2250s2251s2252s2253s2254s2255s2256s2257s2258s2259s2260s2261s2262s2263s2264" +
                "s2265s2266s2267s2268s2269s2270s2271s2272s2273s2274s2275s2276s2277s2278s2279s2280s2281s2282s2283s2284" +
                "s2285s2286s2287s2288s2289s2290s2291s2292s2293s2294s2295s2296s2297s2298s2299s2300s2301s2302s2303s2304" +
                "s2305s2306s2307s2308s2309s2310s2311s2312s2313s2314s2315s2316s2317s2318s2319s2320s2321s2322s2323s2324" +
                "s2325s2326s2327s2328s2329s2330s2331s2332s2333s2334s2335s2336s2337s2338s2339s2340s2341s2342s2343s2344" +
                "s2345s2346s2347s2348s2349s2350s2351s2352s2353s2354s2355s2356s2357s2358s2359s2360s2361s2362s2363s2364" +
                "s2365s2366s2367s2368s2369s2370s2371s2372s2373s2374s2375s2376s2377s2378s2379s2380s2381s2382s2383s2384" +
                "s2385s2386s2387s2388s2389s2390s2391s2392s2393s2394s2395s2396s2397s2398s2399s2400s2401s2402s2403s2404" +
                "s2405s2406s2407s2408s2409s2410s2411s2412s2413s2414s2415s2416s2417s2418s2419s2420s2421s2422s2423s2424" +
                "s2425s2426s2427s2428s2429s2430s2431s2432s2433s2434s2435s2436s2437s2438s2439s2440s2441s2442s2443s2444" +
                "s2445s2446s2447s2448s2449s2450s2451s2452s2453s2454s2455s2456s2457s2458s2459s2460s2461s2462s2463s2464" +
                "s2465s2466s2467s2468s2469s2470s2471s2472s2473s2474s2475s2476s2477s2478s2479s2480s2481s2482s2483s2484" +
                "s2485s2486s2487s2488s2489s2490s2491s2492s2493s2494s2495s2496s2497s2498s2499s2500s2501s2502s2503s2504" +
                "s2505s2506s2507s2508s2509s2510s2511s2512s2513s2514s2515s2516s2517s2518s2519s2520s2521s2522s2523s2524" +
                "s2525s2526s2527s2528s2529s2530s2531s2532s2533s2534s2535s2536s2537s2538s2539s2540s2541s2542s2543s2544" +
                "s2545s2546s2547s2548s2549s2550s2551s2552s2553s2554s2555s2556s2557s2558s2559s2560s2561s2562s2563s2564" +
                "s2565s2566s2567s2568s2569s2570s2571s2572s2573s2574s2575s2576s2577s2578s2579s2580s2581s2582s2583s2584" +
                "s2585s2586s2587s2588s2589s2590s2591s2592s2593s2594s2595s2596s2597s2598s2599s2600s2601s2602s2603s2604" +
                "s2605s2606s2607s2608s2609s2610s2611s2612s2613s2614s2615s2616s2617s2618s2619s2620s2621s2622s2623s2624" +
                "s2625s2626s2627s2628s2629s2630s2631s2632s2633s2634s2635s2636s2637s2638s2639s2640s2641s2642s2643s2644" +
                "s2645s2646s2647s2648s2649s2650s2651s2652s2653s2654s2655s2656s2657s2658s2659s2660s2661s2662s2663s2664" +
                "s2665s2666s2667s2668s2669s2670s2671s2672s2673s2674s2675s2676s2677s2678s2679s2680s2681s2682s2683s2684" +
                "s2685s2686s2687s2688s2689s2690s2691s2692s2693s2694s2695s2696s2697s2698s2699s2700s2701s2702s2703s2704" +
                "s2705s2706s2707s2708s2709s2710s2711s2712s2713s2714s2715s2716s2717s2718s2719s2720s2721s2722s2723s2724" +
                "s2725s2726s2727s2728s2729s2730s2731s2732s2733s2734s2735s2736s2737s2738s2739s2740s2741s2742s2743s2744" +
                "s2745s2746s2747s2748s2749s2750s2751s2752s2753s2754s2755s2756s2757s2758s2759s2760s2761s2762s2763s2764" +
                "s2765s2766s2767s2768s2769s2770s2771s2772s2773s2774s2775s2776s2777s2778s2779s2780s2781s2782s2783s2784" +
                "s2785s2786s2787s2788s2789s2790s2791s2792s2793s2794s2795s2796s2797s2798s2799s2800s2801s2802s2803s2804" +
                "s2805s2806s2807s2808s2809s2810s2811s2812s2813s2814s2815s2816s2817s2818s2819s2820s2821s2822s2823s2824" +
                "s2825s2826s2827s2828s2829s2830s2831s2832s2833s2834s2835s2836s2837s2838s2839s2840s2841s2842s2843s2844" +
                "s2845s2846s2847s2848s2849s2850s2851s2852s2853s2854s2855s2856s2857s2858s2859s2860s2861s2862s2863s2864" +
                "s2865s2866s2867s2868s2869s2870s2871s2872s2873s2874s2875s2876s2877s2878s2879s2880s2881s2882s2883s2884" +
                "s2885s2886s2887s2888s2889s2890s2891s2892s2893s2894s2895s2896s2897s2898s2899s2900s2901s2902s2903s2904" +
                "s2905s2906s2907s2908s2909s2910s2911s2912s2913s2914s2915s2916s2917s2918s2919s2920s2921s2922s2923s2924" +
                "s2925s2926s2927s2928s2929s2930s2931s2932s2933s2934s2935s2936s2937s2938s2939s2940s2941s2942s2943s2944" +
                "s2945s2946s2947s2948s2949s2950s2951s2952s2953s2954s2955s2956s2957s2958s2959s2960s2961s2962s2963s2964" +
                "s2965s2966s2967s2968s2969s2970s2971s2972s2973s2974s2975s2976s2977s2978s2979s2980s2981s2982s2983s2984" +
                "s2985s2986s2987s2988s2989s2990s2991s2992s2993s2994s2995s2996s2997s2998s2999s3000s3001s3002s3003s3004" +
                "s3005s3006s3007s3008s3009s3010s3011s3012s3013s3014s3015s3016s3017s3018s3019s3020s3021s3022s3023s3024" +
                "s3025s3026s3027s3028s3029s3030s3031s3032s3033s3034s3035s3036s3037s3038s3039s3040s3041s3042s3043s3044" +
                "s3045s3046s3047s3048s3049s3050s3051s3052s3053s3054s3055s3056s3057s3058s3059s3060s3061s3062s3063s3064" +
                "s3065s3066s3067s3068s3069s3070s3071s3072s3073s3074s3075s3076s3077s3078s3079s3080s3081s3082s3083s3084" +
                "s3085s3086s3087s3088s3089s3090s3091s3092s3093s3094s3095s3096s3097s3098s3099s3100s3101s3102s3103s3104" +
                "s3105s3106s3107s3108s3109s3110s3111s3112s3113s3114s3115s3116s3117s3118s3119s3120s3121s3122s3123s3124" +
                "s3125s3126s3127s3128s3129s3130s3131s3132s3133s3134s3135s3136s3137s3138s3139s3140s3141s3142s3143s3144" +
                "s3145s3146s3147s3148s3149s3150s3151s3152s3153s3154s3155s3156s3157s3158s3159s3160s3161s3162s3163s3164" +
                "s3165s3166s3167s3168s3169s3170s3171s3172s3173s3174s3175s3176s3177s3178s3179s3180s3181s3182s3183s3184" +
                "s3185s3186s3187s3188s3189s3190s3191s3192s3193s3194s3195s3196s3197s3198s3199s3200s3201s3202s3203s3204" +
                "s3205s3206s3207s3208s3209s3210s3211s3212s3213s3214s3215s3216s3217s3218s3219s3220s3221s3222s3223s3224" +
                "s3225s3226s3227s3228s3229s3230s3231s3232s3233s3234s3235s3236s3237s3238s3239s3240s3241s3242s3243s3244" +
                "s3245s3246s3247s3248s3249s3250s3251s3252s3253s3254s3255s3256s3257s3258s3259s3260s3261s3262s3263s3264" +
                "s3265s3266s3267s3268s3269s3270s3271s3272s3273s3274s3275s3276s3277s3278s3279s3280s3281s3282s3283s3284" +
                "s3285s3286s3287s3288s3289s3290s3291s3292s3293s3294s3295s3296s3297s3298s3299s3300s3301s3302s3303s3304" +
                "s3305s3306s3307s3308s3309s3310s3311s3312s3313s3314s3315s3316s3317s3318s3319s3320s3321s3322s3323s3324" +
                "s3325s3326s3327s3328s3329s3330s3331s3332s3333s3334s3335s3336s3337s3338s3339s3340s3341s3342s3343s3344" +
                "s3345s3346s3347s3348s3349s3350s3351s3352s3353s3354s3355s3356s3357s3358s3359s3360s3361s3362s3363s3364" +
                "s3365s3366s3367s3368s3369s3370s3371s3372s3373s3374s3375s3376s3377s3378s3379s3380s3381s3382s3383s3384" +
                "s3385s3386");
        }
        /// <summary>
        /// Slot 374 begins at 10025, right where slot 373 ended (10020 + 5). From here to slot 975
        /// every slice is four bytes long.
        /// </summary>
        public static string CachedString374()
        {
            // In the unbroken run up to slot 394 the offset is 10025 + 4 × (index − 374); for slot
            // 374 that is 10025 itself.
            return DecodedStrings[374] ?? Decode(374, 10025, 4);
        }
        public static string CachedString375()
        {
            return DecodedStrings[375] ?? Decode(375, 10029, 4);
        }
        public static string CachedString376()
        {
            return DecodedStrings[376] ?? Decode(376, 10033, 4);
        }
        public static string CachedString377()
        {
            return DecodedStrings[377] ?? Decode(377, 10037, 4);
        }
        public static string CachedString378()
        {
            return DecodedStrings[378] ?? Decode(378, 10041, 4);
        }
        public static string CachedString379()
        {
            return DecodedStrings[379] ?? Decode(379, 10045, 4);
        }
        public static string CachedString380()
        {
            return DecodedStrings[380] ?? Decode(380, 10049, 4);
        }
        public static string CachedString381()
        {
            return DecodedStrings[381] ?? Decode(381, 10053, 4);
        }
        public static string CachedString382()
        {
            return DecodedStrings[382] ?? Decode(382, 10057, 4);
        }
        public static string CachedString383()
        {
            return DecodedStrings[383] ?? Decode(383, 10061, 4);
        }
        /// <summary>
        /// Working the formula: 10025 + 4 × (384 − 374) = 10065, the offset passed here, covering
        /// bytes 10065 to 10068.
        /// </summary>
        public static string CachedString384()
        {
            return DecodedStrings[384] ?? Decode(384, 10065, 4);
        }
        public static string CachedString385()
        {
            return DecodedStrings[385] ?? Decode(385, 10069, 4);
        }
        public static string CachedString386()
        {
            return DecodedStrings[386] ?? Decode(386, 10073, 4);
        }
        public static string CachedString387()
        {
            return DecodedStrings[387] ?? Decode(387, 10077, 4);
        }
        public static string CachedString388()
        {
            return DecodedStrings[388] ?? Decode(388, 10081, 4);
        }
        public static string CachedString389()
        {
            return DecodedStrings[389] ?? Decode(389, 10085, 4);
        }
        public static string CachedString390()
        {
            return DecodedStrings[390] ?? Decode(390, 10089, 4);
        }
        public static string CachedString391()
        {
            return DecodedStrings[391] ?? Decode(391, 10093, 4);
        }
        public static string CachedString392()
        {
            return DecodedStrings[392] ?? Decode(392, 10097, 4);
        }
        public static string CachedString393()
        {
            return DecodedStrings[393] ?? Decode(393, 10101, 4);
        }
        /// <summary>
        /// Slot 394 ends the first unbroken run at 10105 to 10108, because 10025 + 4 × 20 = 10105.
        /// </summary>
        public static string CachedString394()
        {
            return DecodedStrings[394] ?? Decode(394, 10105, 4);
        }
        /// <summary>
        /// The index jumps from 394 to 399, but the offset only moves on by four, from 10105 to
        /// 10109. Slot numbers skip while the bytes stay packed, and no bytes lie between these two
        /// for the skipped indexes.
        /// </summary>
        public static string CachedString399()
        {
            return DecodedStrings[399] ?? Decode(399, 10109, 4);
        }
        public static string CachedString400()
        {
            return DecodedStrings[400] ?? Decode(400, 10113, 4);
        }
        public static string CachedString401()
        {
            return DecodedStrings[401] ?? Decode(401, 10117, 4);
        }
        public static string CachedString402()
        {
            return DecodedStrings[402] ?? Decode(402, 10121, 4);
        }
        public static string CachedString403()
        {
            return DecodedStrings[403] ?? Decode(403, 10125, 4);
        }
        public static string CachedString404()
        {
            return DecodedStrings[404] ?? Decode(404, 10129, 4);
        }
        public static string CachedString405()
        {
            return DecodedStrings[405] ?? Decode(405, 10133, 4);
        }
        /// <summary>
        /// Slot 406 at 10137 is the last of the run that began at 399, and 10137 + 4 = 10141 starts
        /// the next accessor.
        /// </summary>
        public static string CachedString406()
        {
            return DecodedStrings[406] ?? Decode(406, 10137, 4);
        }
        /// <summary>
        /// Index 415 follows 406 with nothing in between: a gap of nine in the index, zero in the
        /// bytes.
        /// </summary>
        public static string CachedString415()
        {
            return DecodedStrings[415] ?? Decode(415, 10141, 4);
        }
        /// <summary>
        /// Slots 421, 422 and 423 sit at 10145, 10149 and 10153, four bytes apart.
        /// </summary>
        public static string CachedString421()
        {
            return DecodedStrings[421] ?? Decode(421, 10145, 4);
        }
        public static string CachedString422()
        {
            return DecodedStrings[422] ?? Decode(422, 10149, 4);
        }
        public static string CachedString423()
        {
            return DecodedStrings[423] ?? Decode(423, 10153, 4);
        }
        /// <summary>
        /// Slot 428 takes 10157 to 10160, so the next accessor, for slot 433, starts at 10161.
        /// </summary>
        public static string CachedString428()
        {
            return DecodedStrings[428] ?? Decode(428, 10157, 4);
        }
        public static string CachedString433()
        {
            return DecodedStrings[433] ?? Decode(433, 10161, 4);
        }
        /// <summary>
        /// Slots 452 to 454 follow at 10165, 10169 and 10173, each four bytes long.
        /// </summary>
        public static string CachedString452()
        {
            return DecodedStrings[452] ?? Decode(452, 10165, 4);
        }
        public static string CachedString453()
        {
            return DecodedStrings[453] ?? Decode(453, 10169, 4);
        }
        public static string CachedString454()
        {
            return DecodedStrings[454] ?? Decode(454, 10173, 4);
        }
        /// <summary>
        /// Slot 461 at 10177 is followed directly by slot 474 at 10181.
        /// </summary>
        public static string CachedString461()
        {
            return DecodedStrings[461] ?? Decode(461, 10177, 4);
        }
        /// <summary>
        /// From slot 474 through 547 the indexes rise by one, so the offset is 10181 + 4 × (index −
        /// 474). Slot 547 therefore gets 10181 + 292 = 10473.
        /// </summary>
        public static string CachedString474()
        {
            return DecodedStrings[474] ?? Decode(474, 10181, 4);
        }
        public static string CachedString475()
        {
            return DecodedStrings[475] ?? Decode(475, 10185, 4);
        }
        public static string CachedString476()
        {
            return DecodedStrings[476] ?? Decode(476, 10189, 4);
        }
        public static string CachedString477()
        {
            return DecodedStrings[477] ?? Decode(477, 10193, 4);
        }
        public static string CachedString478()
        {
            return DecodedStrings[478] ?? Decode(478, 10197, 4);
        }
        public static string CachedString479()
        {
            return DecodedStrings[479] ?? Decode(479, 10201, 4);
        }
        public static string CachedString480()
        {
            return DecodedStrings[480] ?? Decode(480, 10205, 4);
        }
        public static string CachedString481()
        {
            return DecodedStrings[481] ?? Decode(481, 10209, 4);
        }
        public static string CachedString482()
        {
            return DecodedStrings[482] ?? Decode(482, 10213, 4);
        }
        public static string CachedString483()
        {
            return DecodedStrings[483] ?? Decode(483, 10217, 4);
        }
        public static string CachedString484()
        {
            return DecodedStrings[484] ?? Decode(484, 10221, 4);
        }
        public static string CachedString485()
        {
            return DecodedStrings[485] ?? Decode(485, 10225, 4);
        }
        /// <summary>
        /// Check on the run formula: 10181 + 4 × (486 − 474) = 10229, the offset used here.
        /// </summary>
        public static string CachedString486()
        {
            return DecodedStrings[486] ?? Decode(486, 10229, 4);
        }
        public static string CachedString487()
        {
            return DecodedStrings[487] ?? Decode(487, 10233, 4);
        }
        public static string CachedString488()
        {
            return DecodedStrings[488] ?? Decode(488, 10237, 4);
        }
        public static string CachedString489()
        {
            return DecodedStrings[489] ?? Decode(489, 10241, 4);
        }
        public static string CachedString490()
        {
            return DecodedStrings[490] ?? Decode(490, 10245, 4);
        }
        public static string CachedString491()
        {
            return DecodedStrings[491] ?? Decode(491, 10249, 4);
        }
        public static string CachedString492()
        {
            return DecodedStrings[492] ?? Decode(492, 10253, 4);
        }
        public static string CachedString493()
        {
            return DecodedStrings[493] ?? Decode(493, 10257, 4);
        }
        public static string CachedString494()
        {
            return DecodedStrings[494] ?? Decode(494, 10261, 4);
        }
        public static string CachedString495()
        {
            return DecodedStrings[495] ?? Decode(495, 10265, 4);
        }
        public static string CachedString496()
        {
            return DecodedStrings[496] ?? Decode(496, 10269, 4);
        }
        public static string CachedString497()
        {
            return DecodedStrings[497] ?? Decode(497, 10273, 4);
        }
        public static string CachedString498()
        {
            return DecodedStrings[498] ?? Decode(498, 10277, 4);
        }
        public static string CachedString499()
        {
            return DecodedStrings[499] ?? Decode(499, 10281, 4);
        }
        /// <summary>
        /// For slot 500, 10181 + 4 × 26 = 10285, which matches the offset below.
        /// </summary>
        public static string CachedString500()
        {
            return DecodedStrings[500] ?? Decode(500, 10285, 4);
        }
        public static string CachedString501()
        {
            return DecodedStrings[501] ?? Decode(501, 10289, 4);
        }
        public static string CachedString502()
        {
            return DecodedStrings[502] ?? Decode(502, 10293, 4);
        }
        public static string CachedString503()
        {
            return DecodedStrings[503] ?? Decode(503, 10297, 4);
        }
        public static string CachedString504()
        {
            return DecodedStrings[504] ?? Decode(504, 10301, 4);
        }
        public static string CachedString505()
        {
            return DecodedStrings[505] ?? Decode(505, 10305, 4);
        }
        public static string CachedString506()
        {
            return DecodedStrings[506] ?? Decode(506, 10309, 4);
        }
        public static string CachedString507()
        {
            return DecodedStrings[507] ?? Decode(507, 10313, 4);
        }
        public static string CachedString508()
        {
            return DecodedStrings[508] ?? Decode(508, 10317, 4);
        }
        public static string CachedString509()
        {
            return DecodedStrings[509] ?? Decode(509, 10321, 4);
        }
        public static string CachedString510()
        {
            return DecodedStrings[510] ?? Decode(510, 10325, 4);
        }
        public static string CachedString511()
        {
            return DecodedStrings[511] ?? Decode(511, 10329, 4);
        }
        /// <summary>
        /// For slot 512, 10181 + 4 × 38 = 10333, bytes 10333 to 10336.
        /// </summary>
        public static string CachedString512()
        {
            return DecodedStrings[512] ?? Decode(512, 10333, 4);
        }
        public static string CachedString513()
        {
            return DecodedStrings[513] ?? Decode(513, 10337, 4);
        }
        public static string CachedString514()
        {
            return DecodedStrings[514] ?? Decode(514, 10341, 4);
        }
        public static string CachedString515()
        {
            return DecodedStrings[515] ?? Decode(515, 10345, 4);
        }
        public static string CachedString516()
        {
            return DecodedStrings[516] ?? Decode(516, 10349, 4);
        }
        public static string CachedString517()
        {
            return DecodedStrings[517] ?? Decode(517, 10353, 4);
        }
        public static string CachedString518()
        {
            return DecodedStrings[518] ?? Decode(518, 10357, 4);
        }
        public static string CachedString519()
        {
            return DecodedStrings[519] ?? Decode(519, 10361, 4);
        }
        public static string CachedString520()
        {
            return DecodedStrings[520] ?? Decode(520, 10365, 4);
        }
        public static string CachedString521()
        {
            return DecodedStrings[521] ?? Decode(521, 10369, 4);
        }
        public static string CachedString522()
        {
            return DecodedStrings[522] ?? Decode(522, 10373, 4);
        }
        public static string CachedString523()
        {
            return DecodedStrings[523] ?? Decode(523, 10377, 4);
        }
        public static string CachedString524()
        {
            return DecodedStrings[524] ?? Decode(524, 10381, 4);
        }
        public static string CachedString525()
        {
            return DecodedStrings[525] ?? Decode(525, 10385, 4);
        }
        public static string CachedString526()
        {
            return DecodedStrings[526] ?? Decode(526, 10389, 4);
        }
        public static string CachedString527()
        {
            return DecodedStrings[527] ?? Decode(527, 10393, 4);
        }
        public static string CachedString528()
        {
            return DecodedStrings[528] ?? Decode(528, 10397, 4);
        }
        public static string CachedString529()
        {
            return DecodedStrings[529] ?? Decode(529, 10401, 4);
        }
        public static string CachedString530()
        {
            return DecodedStrings[530] ?? Decode(530, 10405, 4);
        }
        public static string CachedString531()
        {
            return DecodedStrings[531] ?? Decode(531, 10409, 4);
        }
        public static string CachedString532()
        {
            return DecodedStrings[532] ?? Decode(532, 10413, 4);
        }
        public static string CachedString533()
        {
            return DecodedStrings[533] ?? Decode(533, 10417, 4);
        }
        public static string CachedString534()
        {
            return DecodedStrings[534] ?? Decode(534, 10421, 4);
        }
        public static string CachedString535()
        {
            return DecodedStrings[535] ?? Decode(535, 10425, 4);
        }
        public static string CachedString536()
        {
            return DecodedStrings[536] ?? Decode(536, 10429, 4);
        }
        public static string CachedString537()
        {
            return DecodedStrings[537] ?? Decode(537, 10433, 4);
        }
        public static string CachedString538()
        {
            return DecodedStrings[538] ?? Decode(538, 10437, 4);
        }
        public static string CachedString539()
        {
            return DecodedStrings[539] ?? Decode(539, 10441, 4);
        }
        public static string CachedString540()
        {
            return DecodedStrings[540] ?? Decode(540, 10445, 4);
        }
        public static string CachedString541()
        {
            return DecodedStrings[541] ?? Decode(541, 10449, 4);
        }
        public static string CachedString542()
        {
            return DecodedStrings[542] ?? Decode(542, 10453, 4);
        }
        public static string CachedString543()
        {
            return DecodedStrings[543] ?? Decode(543, 10457, 4);
        }
        public static string CachedString544()
        {
            return DecodedStrings[544] ?? Decode(544, 10461, 4);
        }
        public static string CachedString545()
        {
            return DecodedStrings[545] ?? Decode(545, 10465, 4);
        }
        public static string CachedString546()
        {
            return DecodedStrings[546] ?? Decode(546, 10469, 4);
        }
        /// <summary>
        /// Slot 547 ends its run at 10473 to 10476.
        /// </summary>
        public static string CachedString547()
        {
            return DecodedStrings[547] ?? Decode(547, 10473, 4);
        }
        /// <summary>
        /// Slots 554, 556 and 559 sit back to back at 10477, 10481 and 10485, even though their
        /// indexes are spread out.
        /// </summary>
        public static string CachedString554()
        {
            return DecodedStrings[554] ?? Decode(554, 10477, 4);
        }
        public static string CachedString556()
        {
            return DecodedStrings[556] ?? Decode(556, 10481, 4);
        }
        public static string CachedString559()
        {
            return DecodedStrings[559] ?? Decode(559, 10485, 4);
        }
        /// <summary>
        /// Slots 563 to 566 are contiguous in both index and bytes, covering 10489 through 10504.
        /// </summary>
        public static string CachedString563()
        {
            return DecodedStrings[563] ?? Decode(563, 10489, 4);
        }
        public static string CachedString564()
        {
            return DecodedStrings[564] ?? Decode(564, 10493, 4);
        }
        public static string CachedString565()
        {
            return DecodedStrings[565] ?? Decode(565, 10497, 4);
        }
        public static string CachedString566()
        {
            return DecodedStrings[566] ?? Decode(566, 10501, 4);
        }
        /// <summary>
        /// From 577 to 606 the offset is 10505 + 4 × (index − 577), so slot 606 lands on 10621.
        /// </summary>
        public static string CachedString577()
        {
            return DecodedStrings[577] ?? Decode(577, 10505, 4);
        }
        public static string CachedString578()
        {
            return DecodedStrings[578] ?? Decode(578, 10509, 4);
        }
        public static string CachedString579()
        {
            return DecodedStrings[579] ?? Decode(579, 10513, 4);
        }
        public static string CachedString580()
        {
            return DecodedStrings[580] ?? Decode(580, 10517, 4);
        }
        public static string CachedString581()
        {
            return DecodedStrings[581] ?? Decode(581, 10521, 4);
        }
        public static string CachedString582()
        {
            return DecodedStrings[582] ?? Decode(582, 10525, 4);
        }
        public static string CachedString583()
        {
            return DecodedStrings[583] ?? Decode(583, 10529, 4);
        }
        public static string CachedString584()
        {
            return DecodedStrings[584] ?? Decode(584, 10533, 4);
        }
        public static string CachedString585()
        {
            return DecodedStrings[585] ?? Decode(585, 10537, 4);
        }
        public static string CachedString586()
        {
            return DecodedStrings[586] ?? Decode(586, 10541, 4);
        }
        public static string CachedString587()
        {
            return DecodedStrings[587] ?? Decode(587, 10545, 4);
        }
        public static string CachedString588()
        {
            return DecodedStrings[588] ?? Decode(588, 10549, 4);
        }
        public static string CachedString589()
        {
            return DecodedStrings[589] ?? Decode(589, 10553, 4);
        }
        /// <summary>
        /// For slot 590, 10505 + 4 × 13 = 10557.
        /// </summary>
        public static string CachedString590()
        {
            return DecodedStrings[590] ?? Decode(590, 10557, 4);
        }
        public static string CachedString591()
        {
            return DecodedStrings[591] ?? Decode(591, 10561, 4);
        }
        public static string CachedString592()
        {
            return DecodedStrings[592] ?? Decode(592, 10565, 4);
        }
        public static string CachedString593()
        {
            return DecodedStrings[593] ?? Decode(593, 10569, 4);
        }
        public static string CachedString594()
        {
            return DecodedStrings[594] ?? Decode(594, 10573, 4);
        }
        public static string CachedString595()
        {
            return DecodedStrings[595] ?? Decode(595, 10577, 4);
        }
        public static string CachedString596()
        {
            return DecodedStrings[596] ?? Decode(596, 10581, 4);
        }
        public static string CachedString597()
        {
            return DecodedStrings[597] ?? Decode(597, 10585, 4);
        }
        public static string CachedString598()
        {
            return DecodedStrings[598] ?? Decode(598, 10589, 4);
        }
        public static string CachedString599()
        {
            return DecodedStrings[599] ?? Decode(599, 10593, 4);
        }
        public static string CachedString600()
        {
            return DecodedStrings[600] ?? Decode(600, 10597, 4);
        }
        public static string CachedString601()
        {
            return DecodedStrings[601] ?? Decode(601, 10601, 4);
        }
        public static string CachedString602()
        {
            return DecodedStrings[602] ?? Decode(602, 10605, 4);
        }
        public static string CachedString603()
        {
            return DecodedStrings[603] ?? Decode(603, 10609, 4);
        }
        public static string CachedString604()
        {
            return DecodedStrings[604] ?? Decode(604, 10613, 4);
        }
        public static string CachedString605()
        {
            return DecodedStrings[605] ?? Decode(605, 10617, 4);
        }
        /// <summary>
        /// Slot 606 ends its run at 10621 to 10624.
        /// </summary>
        public static string CachedString606()
        {
            return DecodedStrings[606] ?? Decode(606, 10621, 4);
        }
        /// <summary>
        /// The index jumps by 50, from 606 to 656, while the offset advances only four, to 10625.
        /// </summary>
        public static string CachedString656()
        {
            return DecodedStrings[656] ?? Decode(656, 10625, 4);
        }
        public static string CachedString657()
        {
            return DecodedStrings[657] ?? Decode(657, 10629, 4);
        }
        public static string CachedString658()
        {
            return DecodedStrings[658] ?? Decode(658, 10633, 4);
        }
        /// <summary>
        /// Slots 656 to 659 end at byte 10640, and slots 725 and 726 follow at 10641 and 10645.
        /// </summary>
        public static string CachedString659()
        {
            return DecodedStrings[659] ?? Decode(659, 10637, 4);
        }
        public static string CachedString725()
        {
            return DecodedStrings[725] ?? Decode(725, 10641, 4);
        }
        public static string CachedString726()
        {
            return DecodedStrings[726] ?? Decode(726, 10645, 4);
        }
        /// <summary>
        /// Slots 783, 800, 839 and 840 are packed at 10649, 10653, 10657 and 10661.
        /// </summary>
        public static string CachedString783()
        {
            return DecodedStrings[783] ?? Decode(783, 10649, 4);
        }
        public static string CachedString800()
        {
            return DecodedStrings[800] ?? Decode(800, 10653, 4);
        }
        public static string CachedString839()
        {
            return DecodedStrings[839] ?? Decode(839, 10657, 4);
        }
        public static string CachedString840()
        {
            return DecodedStrings[840] ?? Decode(840, 10661, 4);
        }
        /// <summary>
        /// Slot 844 at 10665 comes just before slot 853 at 10669.
        /// </summary>
        public static string CachedString844()
        {
            return DecodedStrings[844] ?? Decode(844, 10665, 4);
        }
        /// <summary>
        /// From 853 to 923 the indexes are unbroken, so the offset is 10669 + 4 × (index − 853) and
        /// slot 923 sits at 10949.
        /// </summary>
        public static string CachedString853()
        {
            return DecodedStrings[853] ?? Decode(853, 10669, 4);
        }
        public static string CachedString854()
        {
            return DecodedStrings[854] ?? Decode(854, 10673, 4);
        }
        public static string CachedString855()
        {
            return DecodedStrings[855] ?? Decode(855, 10677, 4);
        }
        public static string CachedString856()
        {
            return DecodedStrings[856] ?? Decode(856, 10681, 4);
        }
        public static string CachedString857()
        {
            return DecodedStrings[857] ?? Decode(857, 10685, 4);
        }
        public static string CachedString858()
        {
            return DecodedStrings[858] ?? Decode(858, 10689, 4);
        }
        public static string CachedString859()
        {
            return DecodedStrings[859] ?? Decode(859, 10693, 4);
        }
        public static string CachedString860()
        {
            return DecodedStrings[860] ?? Decode(860, 10697, 4);
        }
        public static string CachedString861()
        {
            return DecodedStrings[861] ?? Decode(861, 10701, 4);
        }
        public static string CachedString862()
        {
            return DecodedStrings[862] ?? Decode(862, 10705, 4);
        }
        public static string CachedString863()
        {
            return DecodedStrings[863] ?? Decode(863, 10709, 4);
        }
        public static string CachedString864()
        {
            return DecodedStrings[864] ?? Decode(864, 10713, 4);
        }
        public static string CachedString865()
        {
            return DecodedStrings[865] ?? Decode(865, 10717, 4);
        }
        /// <summary>
        /// For slot 866, 10669 + 4 × 13 = 10721.
        /// </summary>
        public static string CachedString866()
        {
            return DecodedStrings[866] ?? Decode(866, 10721, 4);
        }
        public static string CachedString867()
        {
            return DecodedStrings[867] ?? Decode(867, 10725, 4);
        }
        public static string CachedString868()
        {
            return DecodedStrings[868] ?? Decode(868, 10729, 4);
        }
        public static string CachedString869()
        {
            return DecodedStrings[869] ?? Decode(869, 10733, 4);
        }
        public static string CachedString870()
        {
            return DecodedStrings[870] ?? Decode(870, 10737, 4);
        }
        public static string CachedString871()
        {
            return DecodedStrings[871] ?? Decode(871, 10741, 4);
        }
        public static string CachedString872()
        {
            return DecodedStrings[872] ?? Decode(872, 10745, 4);
        }
        public static string CachedString873()
        {
            return DecodedStrings[873] ?? Decode(873, 10749, 4);
        }
        public static string CachedString874()
        {
            return DecodedStrings[874] ?? Decode(874, 10753, 4);
        }
        public static string CachedString875()
        {
            return DecodedStrings[875] ?? Decode(875, 10757, 4);
        }
        public static string CachedString876()
        {
            return DecodedStrings[876] ?? Decode(876, 10761, 4);
        }
        public static string CachedString877()
        {
            return DecodedStrings[877] ?? Decode(877, 10765, 4);
        }
        public static string CachedString878()
        {
            return DecodedStrings[878] ?? Decode(878, 10769, 4);
        }
        public static string CachedString879()
        {
            return DecodedStrings[879] ?? Decode(879, 10773, 4);
        }
        /// <summary>
        /// For slot 880, 10669 + 4 × 27 = 10777.
        /// </summary>
        public static string CachedString880()
        {
            return DecodedStrings[880] ?? Decode(880, 10777, 4);
        }
        public static string CachedString881()
        {
            return DecodedStrings[881] ?? Decode(881, 10781, 4);
        }
        public static string CachedString882()
        {
            return DecodedStrings[882] ?? Decode(882, 10785, 4);
        }
        public static string CachedString883()
        {
            return DecodedStrings[883] ?? Decode(883, 10789, 4);
        }
        public static string CachedString884()
        {
            return DecodedStrings[884] ?? Decode(884, 10793, 4);
        }
        public static string CachedString885()
        {
            return DecodedStrings[885] ?? Decode(885, 10797, 4);
        }
        public static string CachedString886()
        {
            return DecodedStrings[886] ?? Decode(886, 10801, 4);
        }
        public static string CachedString887()
        {
            return DecodedStrings[887] ?? Decode(887, 10805, 4);
        }
        public static string CachedString888()
        {
            return DecodedStrings[888] ?? Decode(888, 10809, 4);
        }
        public static string CachedString889()
        {
            return DecodedStrings[889] ?? Decode(889, 10813, 4);
        }
        public static string CachedString890()
        {
            return DecodedStrings[890] ?? Decode(890, 10817, 4);
        }
        public static string CachedString891()
        {
            return DecodedStrings[891] ?? Decode(891, 10821, 4);
        }
        public static string CachedString892()
        {
            return DecodedStrings[892] ?? Decode(892, 10825, 4);
        }
        public static string CachedString893()
        {
            return DecodedStrings[893] ?? Decode(893, 10829, 4);
        }
        public static string CachedString894()
        {
            return DecodedStrings[894] ?? Decode(894, 10833, 4);
        }
        public static string CachedString895()
        {
            return DecodedStrings[895] ?? Decode(895, 10837, 4);
        }
        public static string CachedString896()
        {
            return DecodedStrings[896] ?? Decode(896, 10841, 4);
        }
        public static string CachedString897()
        {
            return DecodedStrings[897] ?? Decode(897, 10845, 4);
        }
        public static string CachedString898()
        {
            return DecodedStrings[898] ?? Decode(898, 10849, 4);
        }
        public static string CachedString899()
        {
            return DecodedStrings[899] ?? Decode(899, 10853, 4);
        }
        /// <summary>
        /// For slot 900, 10669 + 4 × 47 = 10857.
        /// </summary>
        public static string CachedString900()
        {
            return DecodedStrings[900] ?? Decode(900, 10857, 4);
        }
        public static string CachedString901()
        {
            return DecodedStrings[901] ?? Decode(901, 10861, 4);
        }
        public static string CachedString902()
        {
            return DecodedStrings[902] ?? Decode(902, 10865, 4);
        }
        public static string CachedString903()
        {
            return DecodedStrings[903] ?? Decode(903, 10869, 4);
        }
        public static string CachedString904()
        {
            return DecodedStrings[904] ?? Decode(904, 10873, 4);
        }
        public static string CachedString905()
        {
            return DecodedStrings[905] ?? Decode(905, 10877, 4);
        }
        public static string CachedString906()
        {
            return DecodedStrings[906] ?? Decode(906, 10881, 4);
        }
        public static string CachedString907()
        {
            return DecodedStrings[907] ?? Decode(907, 10885, 4);
        }
        public static string CachedString908()
        {
            return DecodedStrings[908] ?? Decode(908, 10889, 4);
        }
        public static string CachedString909()
        {
            return DecodedStrings[909] ?? Decode(909, 10893, 4);
        }
        public static string CachedString910()
        {
            return DecodedStrings[910] ?? Decode(910, 10897, 4);
        }
        public static string CachedString911()
        {
            return DecodedStrings[911] ?? Decode(911, 10901, 4);
        }
        public static string CachedString912()
        {
            return DecodedStrings[912] ?? Decode(912, 10905, 4);
        }
        public static string CachedString913()
        {
            return DecodedStrings[913] ?? Decode(913, 10909, 4);
        }
        public static string CachedString914()
        {
            return DecodedStrings[914] ?? Decode(914, 10913, 4);
        }
        public static string CachedString915()
        {
            return DecodedStrings[915] ?? Decode(915, 10917, 4);
        }
        public static string CachedString916()
        {
            return DecodedStrings[916] ?? Decode(916, 10921, 4);
        }
        public static string CachedString917()
        {
            return DecodedStrings[917] ?? Decode(917, 10925, 4);
        }
        public static string CachedString918()
        {
            return DecodedStrings[918] ?? Decode(918, 10929, 4);
        }
        public static string CachedString919()
        {
            return DecodedStrings[919] ?? Decode(919, 10933, 4);
        }
        public static string CachedString920()
        {
            return DecodedStrings[920] ?? Decode(920, 10937, 4);
        }
        public static string CachedString921()
        {
            return DecodedStrings[921] ?? Decode(921, 10941, 4);
        }
        public static string CachedString922()
        {
            return DecodedStrings[922] ?? Decode(922, 10945, 4);
        }
        /// <summary>
        /// Slot 923 ends its run at 10949 to 10952.
        /// </summary>
        public static string CachedString923()
        {
            return DecodedStrings[923] ?? Decode(923, 10949, 4);
        }
        /// <summary>
        /// Slots 939, 940 and 975 take 10953, 10957 and 10961, and slot 975's bytes end at 10964.
        /// </summary>
        public static string CachedString939()
        {
            return DecodedStrings[939] ?? Decode(939, 10953, 4);
        }
        public static string CachedString940()
        {
            return DecodedStrings[940] ?? Decode(940, 10957, 4);
        }
        /// <summary>
        /// Slot 975 is the last four-byte slice, and 10961 + 4 = 10965 is where the five-byte
        /// slices begin.
        /// </summary>
        public static string CachedString975()
        {
            return DecodedStrings[975] ?? Decode(975, 10961, 4);
        }
        /// <summary>
        /// Slice length grows from four to five bytes at slot 1097. Every later accessor uses five
        /// bytes, so from here each offset is five more than the one before.
        /// </summary>
        public static string CachedString1097()
        {
            return DecodedStrings[1097] ?? Decode(1097, 10965, 5);
        }
        public static string CachedString1098()
        {
            return DecodedStrings[1098] ?? Decode(1098, 10970, 5);
        }
        public static string CachedString1099()
        {
            return DecodedStrings[1099] ?? Decode(1099, 10975, 5);
        }
        public static string CachedString1100()
        {
            return DecodedStrings[1100] ?? Decode(1100, 10980, 5);
        }
        public static string CachedString1101()
        {
            return DecodedStrings[1101] ?? Decode(1101, 10985, 5);
        }
        public static string CachedString1102()
        {
            return DecodedStrings[1102] ?? Decode(1102, 10990, 5);
        }
        public static string CachedString1103()
        {
            return DecodedStrings[1103] ?? Decode(1103, 10995, 5);
        }
        public static string CachedString1104()
        {
            return DecodedStrings[1104] ?? Decode(1104, 11000, 5);
        }
        /// <summary>
        /// Slots 1097 to 1105 run from 10965 to 11009, and slot 1113 follows at 11010.
        /// </summary>
        public static string CachedString1105()
        {
            return DecodedStrings[1105] ?? Decode(1105, 11005, 5);
        }
        public static string CachedString1113()
        {
            return DecodedStrings[1113] ?? Decode(1113, 11010, 5);
        }
        /// <summary>
        /// For 1191 to 1221 the offset is 11015 + 5 × (index − 1191), so slot 1221 gets 11165.
        /// </summary>
        public static string CachedString1191()
        {
            return DecodedStrings[1191] ?? Decode(1191, 11015, 5);
        }
        public static string CachedString1192()
        {
            return DecodedStrings[1192] ?? Decode(1192, 11020, 5);
        }
        public static string CachedString1193()
        {
            return DecodedStrings[1193] ?? Decode(1193, 11025, 5);
        }
        public static string CachedString1194()
        {
            return DecodedStrings[1194] ?? Decode(1194, 11030, 5);
        }
        public static string CachedString1195()
        {
            return DecodedStrings[1195] ?? Decode(1195, 11035, 5);
        }
        public static string CachedString1196()
        {
            return DecodedStrings[1196] ?? Decode(1196, 11040, 5);
        }
        public static string CachedString1197()
        {
            return DecodedStrings[1197] ?? Decode(1197, 11045, 5);
        }
        public static string CachedString1198()
        {
            return DecodedStrings[1198] ?? Decode(1198, 11050, 5);
        }
        public static string CachedString1199()
        {
            return DecodedStrings[1199] ?? Decode(1199, 11055, 5);
        }
        /// <summary>
        /// For slot 1200, 11015 + 5 × 9 = 11060.
        /// </summary>
        public static string CachedString1200()
        {
            return DecodedStrings[1200] ?? Decode(1200, 11060, 5);
        }
        public static string CachedString1201()
        {
            return DecodedStrings[1201] ?? Decode(1201, 11065, 5);
        }
        public static string CachedString1202()
        {
            return DecodedStrings[1202] ?? Decode(1202, 11070, 5);
        }
        public static string CachedString1203()
        {
            return DecodedStrings[1203] ?? Decode(1203, 11075, 5);
        }
        public static string CachedString1204()
        {
            return DecodedStrings[1204] ?? Decode(1204, 11080, 5);
        }
        public static string CachedString1205()
        {
            return DecodedStrings[1205] ?? Decode(1205, 11085, 5);
        }
        public static string CachedString1206()
        {
            return DecodedStrings[1206] ?? Decode(1206, 11090, 5);
        }
        public static string CachedString1207()
        {
            return DecodedStrings[1207] ?? Decode(1207, 11095, 5);
        }
        public static string CachedString1208()
        {
            return DecodedStrings[1208] ?? Decode(1208, 11100, 5);
        }
        public static string CachedString1209()
        {
            return DecodedStrings[1209] ?? Decode(1209, 11105, 5);
        }
        public static string CachedString1210()
        {
            return DecodedStrings[1210] ?? Decode(1210, 11110, 5);
        }
        public static string CachedString1211()
        {
            return DecodedStrings[1211] ?? Decode(1211, 11115, 5);
        }
        public static string CachedString1212()
        {
            return DecodedStrings[1212] ?? Decode(1212, 11120, 5);
        }
        public static string CachedString1213()
        {
            return DecodedStrings[1213] ?? Decode(1213, 11125, 5);
        }
        public static string CachedString1214()
        {
            return DecodedStrings[1214] ?? Decode(1214, 11130, 5);
        }
        public static string CachedString1215()
        {
            return DecodedStrings[1215] ?? Decode(1215, 11135, 5);
        }
        public static string CachedString1216()
        {
            return DecodedStrings[1216] ?? Decode(1216, 11140, 5);
        }
        public static string CachedString1217()
        {
            return DecodedStrings[1217] ?? Decode(1217, 11145, 5);
        }
        public static string CachedString1218()
        {
            return DecodedStrings[1218] ?? Decode(1218, 11150, 5);
        }
        public static string CachedString1219()
        {
            return DecodedStrings[1219] ?? Decode(1219, 11155, 5);
        }
        public static string CachedString1220()
        {
            return DecodedStrings[1220] ?? Decode(1220, 11160, 5);
        }
        /// <summary>
        /// Slot 1221 ends its run at 11165 to 11169.
        /// </summary>
        public static string CachedString1221()
        {
            return DecodedStrings[1221] ?? Decode(1221, 11165, 5);
        }
        /// <summary>
        /// Slot 1262 at 11170 follows slot 1221 (11165 + 5), and the run up to 1271 ends at byte
        /// 11219.
        /// </summary>
        public static string CachedString1262()
        {
            return DecodedStrings[1262] ?? Decode(1262, 11170, 5);
        }
        public static string CachedString1263()
        {
            return DecodedStrings[1263] ?? Decode(1263, 11175, 5);
        }
        public static string CachedString1264()
        {
            return DecodedStrings[1264] ?? Decode(1264, 11180, 5);
        }
        public static string CachedString1265()
        {
            return DecodedStrings[1265] ?? Decode(1265, 11185, 5);
        }
        public static string CachedString1266()
        {
            return DecodedStrings[1266] ?? Decode(1266, 11190, 5);
        }
        public static string CachedString1267()
        {
            return DecodedStrings[1267] ?? Decode(1267, 11195, 5);
        }
        public static string CachedString1268()
        {
            return DecodedStrings[1268] ?? Decode(1268, 11200, 5);
        }
        public static string CachedString1269()
        {
            return DecodedStrings[1269] ?? Decode(1269, 11205, 5);
        }
        public static string CachedString1270()
        {
            return DecodedStrings[1270] ?? Decode(1270, 11210, 5);
        }
        public static string CachedString1271()
        {
            return DecodedStrings[1271] ?? Decode(1271, 11215, 5);
        }
        /// <summary>
        /// From 1343 to 1365 the offset is 11220 + 5 × (index − 1343), so slot 1365 lands on 11330.
        /// </summary>
        public static string CachedString1343()
        {
            return DecodedStrings[1343] ?? Decode(1343, 11220, 5);
        }
        public static string CachedString1344()
        {
            return DecodedStrings[1344] ?? Decode(1344, 11225, 5);
        }
        public static string CachedString1345()
        {
            return DecodedStrings[1345] ?? Decode(1345, 11230, 5);
        }
        public static string CachedString1346()
        {
            return DecodedStrings[1346] ?? Decode(1346, 11235, 5);
        }
        public static string CachedString1347()
        {
            return DecodedStrings[1347] ?? Decode(1347, 11240, 5);
        }
        public static string CachedString1348()
        {
            return DecodedStrings[1348] ?? Decode(1348, 11245, 5);
        }
        public static string CachedString1349()
        {
            return DecodedStrings[1349] ?? Decode(1349, 11250, 5);
        }
        public static string CachedString1350()
        {
            return DecodedStrings[1350] ?? Decode(1350, 11255, 5);
        }
        public static string CachedString1351()
        {
            return DecodedStrings[1351] ?? Decode(1351, 11260, 5);
        }
        public static string CachedString1352()
        {
            return DecodedStrings[1352] ?? Decode(1352, 11265, 5);
        }
        public static string CachedString1353()
        {
            return DecodedStrings[1353] ?? Decode(1353, 11270, 5);
        }
        public static string CachedString1354()
        {
            return DecodedStrings[1354] ?? Decode(1354, 11275, 5);
        }
        public static string CachedString1355()
        {
            return DecodedStrings[1355] ?? Decode(1355, 11280, 5);
        }
        public static string CachedString1356()
        {
            return DecodedStrings[1356] ?? Decode(1356, 11285, 5);
        }
        public static string CachedString1357()
        {
            return DecodedStrings[1357] ?? Decode(1357, 11290, 5);
        }
        public static string CachedString1358()
        {
            return DecodedStrings[1358] ?? Decode(1358, 11295, 5);
        }
        public static string CachedString1359()
        {
            return DecodedStrings[1359] ?? Decode(1359, 11300, 5);
        }
        public static string CachedString1360()
        {
            return DecodedStrings[1360] ?? Decode(1360, 11305, 5);
        }
        public static string CachedString1361()
        {
            return DecodedStrings[1361] ?? Decode(1361, 11310, 5);
        }
        public static string CachedString1362()
        {
            return DecodedStrings[1362] ?? Decode(1362, 11315, 5);
        }
        public static string CachedString1363()
        {
            return DecodedStrings[1363] ?? Decode(1363, 11320, 5);
        }
        public static string CachedString1364()
        {
            return DecodedStrings[1364] ?? Decode(1364, 11325, 5);
        }
        public static string CachedString1365()
        {
            return DecodedStrings[1365] ?? Decode(1365, 11330, 5);
        }
        /// <summary>
        /// Slots 1409, 1853 and 1854 are packed at 11335, 11340 and 11345, though their indexes are
        /// hundreds apart.
        /// </summary>
        public static string CachedString1409()
        {
            return DecodedStrings[1409] ?? Decode(1409, 11335, 5);
        }
        public static string CachedString1853()
        {
            return DecodedStrings[1853] ?? Decode(1853, 11340, 5);
        }
        public static string CachedString1854()
        {
            return DecodedStrings[1854] ?? Decode(1854, 11345, 5);
        }
        /// <summary>
        /// For slots 1872 to 1881 the offset is 11350 + 5 × (index − 1872), and the run ends at
        /// byte 11399.
        /// </summary>
        public static string CachedString1872()
        {
            return DecodedStrings[1872] ?? Decode(1872, 11350, 5);
        }
        public static string CachedString1873()
        {
            return DecodedStrings[1873] ?? Decode(1873, 11355, 5);
        }
        public static string CachedString1874()
        {
            return DecodedStrings[1874] ?? Decode(1874, 11360, 5);
        }
        public static string CachedString1875()
        {
            return DecodedStrings[1875] ?? Decode(1875, 11365, 5);
        }
        public static string CachedString1876()
        {
            return DecodedStrings[1876] ?? Decode(1876, 11370, 5);
        }
        public static string CachedString1877()
        {
            return DecodedStrings[1877] ?? Decode(1877, 11375, 5);
        }
        public static string CachedString1878()
        {
            return DecodedStrings[1878] ?? Decode(1878, 11380, 5);
        }
        public static string CachedString1879()
        {
            return DecodedStrings[1879] ?? Decode(1879, 11385, 5);
        }
        public static string CachedString1880()
        {
            return DecodedStrings[1880] ?? Decode(1880, 11390, 5);
        }
        public static string CachedString1881()
        {
            return DecodedStrings[1881] ?? Decode(1881, 11395, 5);
        }
        /// <summary>
        /// For slots 1985 to 1999 the offset is 11400 + 5 × (index − 1985), so slot 1999 sits at
        /// 11470.
        /// </summary>
        public static string CachedString1985()
        {
            return DecodedStrings[1985] ?? Decode(1985, 11400, 5);
        }
        public static string CachedString1986()
        {
            return DecodedStrings[1986] ?? Decode(1986, 11405, 5);
        }
        public static string CachedString1987()
        {
            return DecodedStrings[1987] ?? Decode(1987, 11410, 5);
        }
        public static string CachedString1988()
        {
            return DecodedStrings[1988] ?? Decode(1988, 11415, 5);
        }
        public static string CachedString1989()
        {
            return DecodedStrings[1989] ?? Decode(1989, 11420, 5);
        }
        public static string CachedString1990()
        {
            return DecodedStrings[1990] ?? Decode(1990, 11425, 5);
        }
        public static string CachedString1991()
        {
            return DecodedStrings[1991] ?? Decode(1991, 11430, 5);
        }
        public static string CachedString1992()
        {
            return DecodedStrings[1992] ?? Decode(1992, 11435, 5);
        }
        public static string CachedString1993()
        {
            return DecodedStrings[1993] ?? Decode(1993, 11440, 5);
        }
        public static string CachedString1994()
        {
            return DecodedStrings[1994] ?? Decode(1994, 11445, 5);
        }
        public static string CachedString1995()
        {
            return DecodedStrings[1995] ?? Decode(1995, 11450, 5);
        }
        public static string CachedString1996()
        {
            return DecodedStrings[1996] ?? Decode(1996, 11455, 5);
        }
        public static string CachedString1997()
        {
            return DecodedStrings[1997] ?? Decode(1997, 11460, 5);
        }
        public static string CachedString1998()
        {
            return DecodedStrings[1998] ?? Decode(1998, 11465, 5);
        }
        public static string CachedString1999()
        {
            return DecodedStrings[1999] ?? Decode(1999, 11470, 5);
        }
        /// <summary>
        /// Slots 2042 to 2049 run from 11475 to 11514. The accessor for 2082 takes 11515, and the
        /// one for 2094 starts at 11520.
        /// </summary>
        public static string CachedString2042()
        {
            return DecodedStrings[2042] ?? Decode(2042, 11475, 5);
        }
        public static string CachedString2043()
        {
            return DecodedStrings[2043] ?? Decode(2043, 11480, 5);
        }
        public static string CachedString2044()
        {
            return DecodedStrings[2044] ?? Decode(2044, 11485, 5);
        }
        public static string CachedString2045()
        {
            return DecodedStrings[2045] ?? Decode(2045, 11490, 5);
        }
        public static string CachedString2046()
        {
            return DecodedStrings[2046] ?? Decode(2046, 11495, 5);
        }
        public static string CachedString2047()
        {
            return DecodedStrings[2047] ?? Decode(2047, 11500, 5);
        }
        public static string CachedString2048()
        {
            return DecodedStrings[2048] ?? Decode(2048, 11505, 5);
        }
        public static string CachedString2049()
        {
            return DecodedStrings[2049] ?? Decode(2049, 11510, 5);
        }
        public static string CachedString2082()
        {
            return DecodedStrings[2082] ?? Decode(2082, 11515, 5);
        }
        /// <summary>
        /// For slots 2094 to 2099 the offset is 11520 + 5 × (index − 2094), so slot 2099 gets
        /// 11545.
        /// </summary>
        public static string CachedString2094()
        {
            return DecodedStrings[2094] ?? Decode(2094, 11520, 5);
        }
        public static string CachedString2095()
        {
            return DecodedStrings[2095] ?? Decode(2095, 11525, 5);
        }
        public static string CachedString2096()
        {
            return DecodedStrings[2096] ?? Decode(2096, 11530, 5);
        }
        public static string CachedString2097()
        {
            return DecodedStrings[2097] ?? Decode(2097, 11535, 5);
        }
        public static string CachedString2098()
        {
            return DecodedStrings[2098] ?? Decode(2098, 11540, 5);
        }
        public static string CachedString2099()
        {
            return DecodedStrings[2099] ?? Decode(2099, 11545, 5);
        }
        /// <summary>
        /// For slots 2108 to 2134 the offset is 11550 + 5 × (index − 2108), giving 11680 for slot
        /// 2134.
        /// </summary>
        public static string CachedString2108()
        {
            return DecodedStrings[2108] ?? Decode(2108, 11550, 5);
        }
        public static string CachedString2109()
        {
            return DecodedStrings[2109] ?? Decode(2109, 11555, 5);
        }
        public static string CachedString2110()
        {
            return DecodedStrings[2110] ?? Decode(2110, 11560, 5);
        }
        public static string CachedString2111()
        {
            return DecodedStrings[2111] ?? Decode(2111, 11565, 5);
        }
        public static string CachedString2112()
        {
            return DecodedStrings[2112] ?? Decode(2112, 11570, 5);
        }
        public static string CachedString2113()
        {
            return DecodedStrings[2113] ?? Decode(2113, 11575, 5);
        }
        public static string CachedString2114()
        {
            return DecodedStrings[2114] ?? Decode(2114, 11580, 5);
        }
        public static string CachedString2115()
        {
            return DecodedStrings[2115] ?? Decode(2115, 11585, 5);
        }
        public static string CachedString2116()
        {
            return DecodedStrings[2116] ?? Decode(2116, 11590, 5);
        }
        public static string CachedString2117()
        {
            return DecodedStrings[2117] ?? Decode(2117, 11595, 5);
        }
        public static string CachedString2118()
        {
            return DecodedStrings[2118] ?? Decode(2118, 11600, 5);
        }
        public static string CachedString2119()
        {
            return DecodedStrings[2119] ?? Decode(2119, 11605, 5);
        }
        public static string CachedString2120()
        {
            return DecodedStrings[2120] ?? Decode(2120, 11610, 5);
        }
        public static string CachedString2121()
        {
            return DecodedStrings[2121] ?? Decode(2121, 11615, 5);
        }
        public static string CachedString2122()
        {
            return DecodedStrings[2122] ?? Decode(2122, 11620, 5);
        }
        public static string CachedString2123()
        {
            return DecodedStrings[2123] ?? Decode(2123, 11625, 5);
        }
        public static string CachedString2124()
        {
            return DecodedStrings[2124] ?? Decode(2124, 11630, 5);
        }
        public static string CachedString2125()
        {
            return DecodedStrings[2125] ?? Decode(2125, 11635, 5);
        }
        public static string CachedString2126()
        {
            return DecodedStrings[2126] ?? Decode(2126, 11640, 5);
        }
        public static string CachedString2127()
        {
            return DecodedStrings[2127] ?? Decode(2127, 11645, 5);
        }
        public static string CachedString2128()
        {
            return DecodedStrings[2128] ?? Decode(2128, 11650, 5);
        }
        public static string CachedString2129()
        {
            return DecodedStrings[2129] ?? Decode(2129, 11655, 5);
        }
        public static string CachedString2130()
        {
            return DecodedStrings[2130] ?? Decode(2130, 11660, 5);
        }
        public static string CachedString2131()
        {
            return DecodedStrings[2131] ?? Decode(2131, 11665, 5);
        }
        public static string CachedString2132()
        {
            return DecodedStrings[2132] ?? Decode(2132, 11670, 5);
        }
        public static string CachedString2133()
        {
            return DecodedStrings[2133] ?? Decode(2133, 11675, 5);
        }
        public static string CachedString2134()
        {
            return DecodedStrings[2134] ?? Decode(2134, 11680, 5);
        }
        /// <summary>
        /// Slots 2195 and 2197 sit at 11685 and 11690, with no bytes between them for index 2196.
        /// </summary>
        public static string CachedString2195()
        {
            return DecodedStrings[2195] ?? Decode(2195, 11685, 5);
        }
        public static string CachedString2197()
        {
            return DecodedStrings[2197] ?? Decode(2197, 11690, 5);
        }
        /// <summary>
        /// From slot 2204 to the last accessor the indexes rise by one with no gaps, so the offset
        /// is 11695 + 5 × (index − 2204) throughout.
        /// </summary>
        public static string CachedString2204()
        {
            return DecodedStrings[2204] ?? Decode(2204, 11695, 5);
        }
        public static string CachedString2205()
        {
            return DecodedStrings[2205] ?? Decode(2205, 11700, 5);
        }
        public static string CachedString2206()
        {
            return DecodedStrings[2206] ?? Decode(2206, 11705, 5);
        }
        public static string CachedString2207()
        {
            return DecodedStrings[2207] ?? Decode(2207, 11710, 5);
        }
        public static string CachedString2208()
        {
            return DecodedStrings[2208] ?? Decode(2208, 11715, 5);
        }
        public static string CachedString2209()
        {
            return DecodedStrings[2209] ?? Decode(2209, 11720, 5);
        }
        public static string CachedString2210()
        {
            return DecodedStrings[2210] ?? Decode(2210, 11725, 5);
        }
        public static string CachedString2211()
        {
            return DecodedStrings[2211] ?? Decode(2211, 11730, 5);
        }
        public static string CachedString2212()
        {
            return DecodedStrings[2212] ?? Decode(2212, 11735, 5);
        }
        public static string CachedString2213()
        {
            return DecodedStrings[2213] ?? Decode(2213, 11740, 5);
        }
        public static string CachedString2214()
        {
            return DecodedStrings[2214] ?? Decode(2214, 11745, 5);
        }
        public static string CachedString2215()
        {
            return DecodedStrings[2215] ?? Decode(2215, 11750, 5);
        }
        public static string CachedString2216()
        {
            return DecodedStrings[2216] ?? Decode(2216, 11755, 5);
        }
        public static string CachedString2217()
        {
            return DecodedStrings[2217] ?? Decode(2217, 11760, 5);
        }
        /// <summary>
        /// Slot 2218 at 11765 is the last accessor with a numbered name. The names change at 2219,
        /// but the arithmetic does not.
        /// </summary>
        public static string CachedString2218()
        {
            return DecodedStrings[2218] ?? Decode(2218, 11765, 5);
        }
        /// <summary>
        /// This accessor reads slot 2219 at 11695 + 5 × 15 = 11770, bytes 11770 to 11774. The
        /// descriptive name has no effect on how the slot is found or cached.
        /// </summary>
        public static string AccessDeniedStatus()
        {
            return DecodedStrings[2219] ?? Decode(2219, 11770, 5);
        }
        public static string AlertSoundBeep()
        {
            return DecodedStrings[2220] ?? Decode(2220, 11775, 5);
        }
        public static string AlertSoundNone()
        {
            return DecodedStrings[2221] ?? Decode(2221, 11780, 5);
        }
        public static string AlertSpeechText()
        {
            return DecodedStrings[2222] ?? Decode(2222, 11785, 5);
        }
        public static string BodyLineSeparator()
        {
            return DecodedStrings[2223] ?? Decode(2223, 11790, 5);
        }
        public static string BridgeLineTerminator()
        {
            return DecodedStrings[2224] ?? Decode(2224, 11795, 5);
        }
        public static string ChannelsWord()
        {
            return DecodedStrings[2225] ?? Decode(2225, 11800, 5);
        }
        /// <summary>
        /// Slot 2226 at 11695 + 5 × 22 = 11805.
        /// </summary>
        public static string ClassificationRefreshFailed()
        {
            return DecodedStrings[2226] ?? Decode(2226, 11805, 5);
        }
        public static string CodeHintEn()
        {
            return DecodedStrings[2227] ?? Decode(2227, 11810, 5);
        }
        public static string CodeHintRu()
        {
            return DecodedStrings[2228] ?? Decode(2228, 11815, 5);
        }
        public static string ConnectEn()
        {
            return DecodedStrings[2229] ?? Decode(2229, 11820, 5);
        }
        public static string ConnectFailedEn()
        {
            return DecodedStrings[2230] ?? Decode(2230, 11825, 5);
        }
        public static string ConnectFailedRu()
        {
            return DecodedStrings[2231] ?? Decode(2231, 11830, 5);
        }
        public static string ConnectRu()
        {
            return DecodedStrings[2232] ?? Decode(2232, 11835, 5);
        }
        public static string ConnectedEn()
        {
            return DecodedStrings[2233] ?? Decode(2233, 11840, 5);
        }
        public static string ConnectedHintEn()
        {
            return DecodedStrings[2234] ?? Decode(2234, 11845, 5);
        }
        public static string ConnectedHintRu()
        {
            return DecodedStrings[2235] ?? Decode(2235, 11850, 5);
        }
        public static string ConnectedRu()
        {
            return DecodedStrings[2236] ?? Decode(2236, 11855, 5);
        }
        public static string ConnectingEn()
        {
            return DecodedStrings[2237] ?? Decode(2237, 11860, 5);
        }
        public static string ConnectingRu()
        {
            return DecodedStrings[2238] ?? Decode(2238, 11865, 5);
        }
        public static string DashSeparator()
        {
            return DecodedStrings[2239] ?? Decode(2239, 11870, 5);
        }
        public static string DataTag()
        {
            return DecodedStrings[2240] ?? Decode(2240, 11875, 5);
        }
        public static string DefaultSound()
        {
            return DecodedStrings[2241] ?? Decode(2241, 11880, 5);
        }
        public static string DisconnectedStatus()
        {
            return DecodedStrings[2242] ?? Decode(2242, 11885, 5);
        }
        /// <summary>
        /// Slot 2243 at 11695 + 5 × 39 = 11890. Its neighbours with the same name stem read slots
        /// 2244 and 2245, five bytes further on each time.
        /// </summary>
        public static string DiscordAppName1()
        {
            return DecodedStrings[2243] ?? Decode(2243, 11890, 5);
        }
        public static string DiscordAppName2()
        {
            return DecodedStrings[2244] ?? Decode(2244, 11895, 5);
        }
        public static string DiscordAppName3()
        {
            return DecodedStrings[2245] ?? Decode(2245, 11900, 5);
        }
        public static string DiscordBridgeThreadName()
        {
            return DecodedStrings[2246] ?? Decode(2246, 11905, 5);
        }
        public static string DiscordFlagTrue()
        {
            return DecodedStrings[2247] ?? Decode(2247, 11910, 5);
        }
        public static string DiscordKeyActivity()
        {
            return DecodedStrings[2248] ?? Decode(2248, 11915, 5);
        }
        public static string DiscordKeyAvatar()
        {
            return DecodedStrings[2249] ?? Decode(2249, 11920, 5);
        }
        public static string DiscordKeyBody()
        {
            return DecodedStrings[2250] ?? Decode(2250, 11925, 5);
        }
        public static string DiscordKeyChannel()
        {
            return DecodedStrings[2251] ?? Decode(2251, 11930, 5);
        }
        public static string DiscordKeyChats()
        {
            return DecodedStrings[2252] ?? Decode(2252, 11935, 5);
        }
        public static string DiscordKeyKind()
        {
            return DecodedStrings[2253] ?? Decode(2253, 11940, 5);
        }
        public static string DiscordKeyName()
        {
            return DecodedStrings[2254] ?? Decode(2254, 11945, 5);
        }
        public static string DiscordKeySender()
        {
            return DecodedStrings[2255] ?? Decode(2255, 11950, 5);
        }
        public static string DiscordKeyTime()
        {
            return DecodedStrings[2256] ?? Decode(2256, 11955, 5);
        }
        public static string DiscordKeyType()
        {
            return DecodedStrings[2257] ?? Decode(2257, 11960, 5);
        }
        public static string DiscordKeyVoiceAction()
        {
            return DecodedStrings[2258] ?? Decode(2258, 11965, 5);
        }
        public static string DiscordKeyVoiceDeafened()
        {
            return DecodedStrings[2259] ?? Decode(2259, 11970, 5);
        }
        public static string DiscordKeyVoiceMuted()
        {
            return DecodedStrings[2260] ?? Decode(2260, 11975, 5);
        }
        public static string DiscordKeyVoiceRestricted()
        {
            return DecodedStrings[2261] ?? Decode(2261, 11980, 5);
        }
        /// <summary>
        /// Slot 2262 at 11695 + 5 × 58 = 11985, bytes 11985 to 11989.
        /// </summary>
        public static string DiscordPathPattern()
        {
            return DecodedStrings[2262] ?? Decode(2262, 11985, 5);
        }
        public static string DiscordPipePrefix()
        {
            return DecodedStrings[2263] ?? Decode(2263, 11990, 5);
        }
        public static string DiscordStatusPing()
        {
            return DecodedStrings[2264] ?? Decode(2264, 11995, 5);
        }
        public static string DiscordTypeClosed()
        {
            return DecodedStrings[2265] ?? Decode(2265, 12000, 5);
        }
        public static string DiscordTypeHeartbeat()
        {
            return DecodedStrings[2266] ?? Decode(2266, 12005, 5);
        }
        public static string DiscordTypeNotification()
        {
            return DecodedStrings[2267] ?? Decode(2267, 12010, 5);
        }
        public static string DiscordTypeVoiceQuery()
        {
            return DecodedStrings[2268] ?? Decode(2268, 12015, 5);
        }
        public static string DiscordTypeVoiceState()
        {
            return DecodedStrings[2269] ?? Decode(2269, 12020, 5);
        }
        /// <summary>
        /// Short names follow the same rule: slot 2270 is at 11695 + 5 × 66 = 12025.
        /// </summary>
        public static string EA()
        {
            return DecodedStrings[2270] ?? Decode(2270, 12025, 5);
        }
        public static string EF()
        {
            return DecodedStrings[2271] ?? Decode(2271, 12030, 5);
        }
        public static string EG()
        {
            return DecodedStrings[2272] ?? Decode(2272, 12035, 5);
        }
        public static string EH()
        {
            return DecodedStrings[2273] ?? Decode(2273, 12040, 5);
        }
        public static string EI()
        {
            return DecodedStrings[2274] ?? Decode(2274, 12045, 5);
        }
        public static string EJ()
        {
            return DecodedStrings[2275] ?? Decode(2275, 12050, 5);
        }
        public static string EK()
        {
            return DecodedStrings[2276] ?? Decode(2276, 12055, 5);
        }
        public static string EL()
        {
            return DecodedStrings[2277] ?? Decode(2277, 12060, 5);
        }
        public static string EM()
        {
            return DecodedStrings[2278] ?? Decode(2278, 12065, 5);
        }
        public static string EN()
        {
            return DecodedStrings[2279] ?? Decode(2279, 12070, 5);
        }
        public static string EO()
        {
            return DecodedStrings[2280] ?? Decode(2280, 12075, 5);
        }
        public static string EP()
        {
            return DecodedStrings[2281] ?? Decode(2281, 12080, 5);
        }
        public static string EQ()
        {
            return DecodedStrings[2282] ?? Decode(2282, 12085, 5);
        }
        public static string ER()
        {
            return DecodedStrings[2283] ?? Decode(2283, 12090, 5);
        }
        public static string ES()
        {
            return DecodedStrings[2284] ?? Decode(2284, 12095, 5);
        }
        public static string ET()
        {
            return DecodedStrings[2285] ?? Decode(2285, 12100, 5);
        }
        public static string EU()
        {
            return DecodedStrings[2286] ?? Decode(2286, 12105, 5);
        }
        public static string EV()
        {
            return DecodedStrings[2287] ?? Decode(2287, 12110, 5);
        }
        public static string EW()
        {
            return DecodedStrings[2288] ?? Decode(2288, 12115, 5);
        }
        public static string EX()
        {
            return DecodedStrings[2289] ?? Decode(2289, 12120, 5);
        }
        public static string EY()
        {
            return DecodedStrings[2290] ?? Decode(2290, 12125, 5);
        }
        public static string EZ()
        {
            return DecodedStrings[2291] ?? Decode(2291, 12130, 5);
        }
        public static string Ec()
        {
            return DecodedStrings[2292] ?? Decode(2292, 12135, 5);
        }
        public static string Ed()
        {
            return DecodedStrings[2293] ?? Decode(2293, 12140, 5);
        }
        public static string Ee()
        {
            return DecodedStrings[2294] ?? Decode(2294, 12145, 5);
        }
        public static string Ef()
        {
            return DecodedStrings[2295] ?? Decode(2295, 12150, 5);
        }
        public static string Eg()
        {
            return DecodedStrings[2296] ?? Decode(2296, 12155, 5);
        }
        /// <summary>
        /// Slot 2297 at 11695 + 5 × 93 = 12160.
        /// </summary>
        public static string Eh()
        {
            return DecodedStrings[2297] ?? Decode(2297, 12160, 5);
        }
        public static string Ei()
        {
            return DecodedStrings[2298] ?? Decode(2298, 12165, 5);
        }
        public static string Ej()
        {
            return DecodedStrings[2299] ?? Decode(2299, 12170, 5);
        }
        public static string Ek()
        {
            return DecodedStrings[2300] ?? Decode(2300, 12175, 5);
        }
        public static string El()
        {
            return DecodedStrings[2301] ?? Decode(2301, 12180, 5);
        }
        /// <summary>
        /// Slot 2302 at 11695 + 5 × 98 = 12185, the same five-byte slice size as its short-named
        /// neighbours.
        /// </summary>
        public static string Ellipsis()
        {
            return DecodedStrings[2302] ?? Decode(2302, 12185, 5);
        }
        public static string Em()
        {
            return DecodedStrings[2303] ?? Decode(2303, 12190, 5);
        }
        public static string EmptyListEn()
        {
            return DecodedStrings[2304] ?? Decode(2304, 12195, 5);
        }
        public static string EmptyListRu()
        {
            return DecodedStrings[2305] ?? Decode(2305, 12200, 5);
        }
        public static string En()
        {
            return DecodedStrings[2306] ?? Decode(2306, 12205, 5);
        }
        public static string Eo()
        {
            return DecodedStrings[2307] ?? Decode(2307, 12210, 5);
        }
        public static string Ep()
        {
            return DecodedStrings[2308] ?? Decode(2308, 12215, 5);
        }
        public static string Eq()
        {
            return DecodedStrings[2309] ?? Decode(2309, 12220, 5);
        }
        public static string Er()
        {
            return DecodedStrings[2310] ?? Decode(2310, 12225, 5);
        }
        /// <summary>
        /// Slot 2311 at 11695 + 5 × 107 = 12230.
        /// </summary>
        public static string ErrorLogPrefix()
        {
            return DecodedStrings[2311] ?? Decode(2311, 12230, 5);
        }
        public static string ErrorStatus()
        {
            return DecodedStrings[2312] ?? Decode(2312, 12235, 5);
        }
        public static string Es()
        {
            return DecodedStrings[2313] ?? Decode(2313, 12240, 5);
        }
        public static string Et()
        {
            return DecodedStrings[2314] ?? Decode(2314, 12245, 5);
        }
        public static string Eu()
        {
            return DecodedStrings[2315] ?? Decode(2315, 12250, 5);
        }
        public static string Ev()
        {
            return DecodedStrings[2316] ?? Decode(2316, 12255, 5);
        }
        public static string Ew()
        {
            return DecodedStrings[2317] ?? Decode(2317, 12260, 5);
        }
        public static string Ex()
        {
            return DecodedStrings[2318] ?? Decode(2318, 12265, 5);
        }
        public static string Ey()
        {
            return DecodedStrings[2319] ?? Decode(2319, 12270, 5);
        }
        public static string Ez()
        {
            return DecodedStrings[2320] ?? Decode(2320, 12275, 5);
        }
        public static string FE()
        {
            return DecodedStrings[2321] ?? Decode(2321, 12280, 5);
        }
        public static string FR()
        {
            return DecodedStrings[2322] ?? Decode(2322, 12285, 5);
        }
        public static string FS()
        {
            return DecodedStrings[2323] ?? Decode(2323, 12290, 5);
        }
        public static string FT()
        {
            return DecodedStrings[2324] ?? Decode(2324, 12295, 5);
        }
        public static string FY()
        {
            return DecodedStrings[2325] ?? Decode(2325, 12300, 5);
        }
        public static string FZ()
        {
            return DecodedStrings[2326] ?? Decode(2326, 12305, 5);
        }
        public static string Fd()
        {
            return DecodedStrings[2327] ?? Decode(2327, 12310, 5);
        }
        public static string Fj()
        {
            return DecodedStrings[2328] ?? Decode(2328, 12315, 5);
        }
        public static string Fl()
        {
            return DecodedStrings[2329] ?? Decode(2329, 12320, 5);
        }
        /// <summary>
        /// Slot 2330 at 11695 + 5 × 126 = 12325; the next accessor reads slot 2331 at 12330.
        /// </summary>
        public static string FooterEn()
        {
            return DecodedStrings[2330] ?? Decode(2330, 12325, 5);
        }
        public static string FooterRu()
        {
            return DecodedStrings[2331] ?? Decode(2331, 12330, 5);
        }
        public static string Fs()
        {
            return DecodedStrings[2332] ?? Decode(2332, 12335, 5);
        }
        public static string Fx()
        {
            return DecodedStrings[2333] ?? Decode(2333, 12340, 5);
        }
        public static string Fy()
        {
            return DecodedStrings[2334] ?? Decode(2334, 12345, 5);
        }
        public static string Fz()
        {
            return DecodedStrings[2335] ?? Decode(2335, 12350, 5);
        }
        /// <summary>
        /// Slot 2336 at 11695 + 5 × 132 = 12355.
        /// </summary>
        public static string GA()
        {
            return DecodedStrings[2336] ?? Decode(2336, 12355, 5);
        }
        public static string GB()
        {
            return DecodedStrings[2337] ?? Decode(2337, 12360, 5);
        }
        public static string GC()
        {
            return DecodedStrings[2338] ?? Decode(2338, 12365, 5);
        }
        public static string GD()
        {
            return DecodedStrings[2339] ?? Decode(2339, 12370, 5);
        }
        public static string GE()
        {
            return DecodedStrings[2340] ?? Decode(2340, 12375, 5);
        }
        public static string GF()
        {
            return DecodedStrings[2341] ?? Decode(2341, 12380, 5);
        }
        public static string GG()
        {
            return DecodedStrings[2342] ?? Decode(2342, 12385, 5);
        }
        public static string GH()
        {
            return DecodedStrings[2343] ?? Decode(2343, 12390, 5);
        }
        public static string GI()
        {
            return DecodedStrings[2344] ?? Decode(2344, 12395, 5);
        }
        public static string GJ()
        {
            return DecodedStrings[2345] ?? Decode(2345, 12400, 5);
        }
        public static string GK()
        {
            return DecodedStrings[2346] ?? Decode(2346, 12405, 5);
        }
        public static string GL()
        {
            return DecodedStrings[2347] ?? Decode(2347, 12410, 5);
        }
        public static string GM()
        {
            return DecodedStrings[2348] ?? Decode(2348, 12415, 5);
        }
        public static string GN()
        {
            return DecodedStrings[2349] ?? Decode(2349, 12420, 5);
        }
        public static string GO()
        {
            return DecodedStrings[2350] ?? Decode(2350, 12425, 5);
        }
        public static string GP()
        {
            return DecodedStrings[2351] ?? Decode(2351, 12430, 5);
        }
        public static string GQ()
        {
            return DecodedStrings[2352] ?? Decode(2352, 12435, 5);
        }
        public static string GR()
        {
            return DecodedStrings[2353] ?? Decode(2353, 12440, 5);
        }
        public static string GS()
        {
            return DecodedStrings[2354] ?? Decode(2354, 12445, 5);
        }
        public static string GT()
        {
            return DecodedStrings[2355] ?? Decode(2355, 12450, 5);
        }
        public static string GU()
        {
            return DecodedStrings[2356] ?? Decode(2356, 12455, 5);
        }
        public static string GV()
        {
            return DecodedStrings[2357] ?? Decode(2357, 12460, 5);
        }
        public static string GW()
        {
            return DecodedStrings[2358] ?? Decode(2358, 12465, 5);
        }
        public static string GX()
        {
            return DecodedStrings[2359] ?? Decode(2359, 12470, 5);
        }
        public static string GY()
        {
            return DecodedStrings[2360] ?? Decode(2360, 12475, 5);
        }
        public static string GZ()
        {
            return DecodedStrings[2361] ?? Decode(2361, 12480, 5);
        }
        public static string Ga()
        {
            return DecodedStrings[2362] ?? Decode(2362, 12485, 5);
        }
        public static string Gb()
        {
            return DecodedStrings[2363] ?? Decode(2363, 12490, 5);
        }
        public static string Gc()
        {
            return DecodedStrings[2364] ?? Decode(2364, 12495, 5);
        }
        public static string Gd()
        {
            return DecodedStrings[2365] ?? Decode(2365, 12500, 5);
        }
        public static string Ge()
        {
            return DecodedStrings[2366] ?? Decode(2366, 12505, 5);
        }
        public static string Gf()
        {
            return DecodedStrings[2367] ?? Decode(2367, 12510, 5);
        }
        public static string Gg()
        {
            return DecodedStrings[2368] ?? Decode(2368, 12515, 5);
        }
        public static string Gh()
        {
            return DecodedStrings[2369] ?? Decode(2369, 12520, 5);
        }
        public static string Gi()
        {
            return DecodedStrings[2370] ?? Decode(2370, 12525, 5);
        }
        public static string Gj()
        {
            return DecodedStrings[2371] ?? Decode(2371, 12530, 5);
        }
        public static string Gk()
        {
            return DecodedStrings[2372] ?? Decode(2372, 12535, 5);
        }
        public static string Gl()
        {
            return DecodedStrings[2373] ?? Decode(2373, 12540, 5);
        }
        public static string Gm()
        {
            return DecodedStrings[2374] ?? Decode(2374, 12545, 5);
        }
        public static string Gn()
        {
            return DecodedStrings[2375] ?? Decode(2375, 12550, 5);
        }
        public static string Go()
        {
            return DecodedStrings[2376] ?? Decode(2376, 12555, 5);
        }
        public static string Gp()
        {
            return DecodedStrings[2377] ?? Decode(2377, 12560, 5);
        }
        public static string Gq()
        {
            return DecodedStrings[2378] ?? Decode(2378, 12565, 5);
        }
        public static string Gr()
        {
            return DecodedStrings[2379] ?? Decode(2379, 12570, 5);
        }
        /// <summary>
        /// Slot 2380 at 11695 + 5 × 176 = 12575; the following accessor takes slot 2381 at 12580.
        /// </summary>
        public static string GroupEn()
        {
            return DecodedStrings[2380] ?? Decode(2380, 12575, 5);
        }
        public static string GroupRu()
        {
            return DecodedStrings[2381] ?? Decode(2381, 12580, 5);
        }
        public static string Gs()
        {
            return DecodedStrings[2382] ?? Decode(2382, 12585, 5);
        }
        public static string Gt()
        {
            return DecodedStrings[2383] ?? Decode(2383, 12590, 5);
        }
        public static string Gu()
        {
            return DecodedStrings[2384] ?? Decode(2384, 12595, 5);
        }
        public static string Gv()
        {
            return DecodedStrings[2385] ?? Decode(2385, 12600, 5);
        }
        public static string Gw()
        {
            return DecodedStrings[2386] ?? Decode(2386, 12605, 5);
        }
        public static string Gx()
        {
            return DecodedStrings[2387] ?? Decode(2387, 12610, 5);
        }
        public static string Gy()
        {
            return DecodedStrings[2388] ?? Decode(2388, 12615, 5);
        }
        public static string Gz()
        {
            return DecodedStrings[2389] ?? Decode(2389, 12620, 5);
        }
        /// <summary>
        /// Slot 2390 at 11695 + 5 × 186 = 12625.
        /// </summary>
        public static string HA()
        {
            return DecodedStrings[2390] ?? Decode(2390, 12625, 5);
        }
        public static string HB()
        {
            return DecodedStrings[2391] ?? Decode(2391, 12630, 5);
        }
        public static string HC()
        {
            return DecodedStrings[2392] ?? Decode(2392, 12635, 5);
        }
        public static string HD()
        {
            return DecodedStrings[2393] ?? Decode(2393, 12640, 5);
        }
        public static string HE()
        {
            return DecodedStrings[2394] ?? Decode(2394, 12645, 5);
        }
        public static string HF()
        {
            return DecodedStrings[2395] ?? Decode(2395, 12650, 5);
        }
        public static string HG()
        {
            return DecodedStrings[2396] ?? Decode(2396, 12655, 5);
        }
        /// <summary>
        /// Slot 2397 at 11695 + 5 × 193 = 12660.
        /// </summary>
        public static string HH()
        {
            return DecodedStrings[2397] ?? Decode(2397, 12660, 5);
        }
        public static string HI()
        {
            return DecodedStrings[2398] ?? Decode(2398, 12665, 5);
        }
        public static string HJ()
        {
            return DecodedStrings[2399] ?? Decode(2399, 12670, 5);
        }
        public static string HK()
        {
            return DecodedStrings[2400] ?? Decode(2400, 12675, 5);
        }
        public static string HL()
        {
            return DecodedStrings[2401] ?? Decode(2401, 12680, 5);
        }
        public static string HM()
        {
            return DecodedStrings[2402] ?? Decode(2402, 12685, 5);
        }
        public static string HN()
        {
            return DecodedStrings[2403] ?? Decode(2403, 12690, 5);
        }
        public static string HO()
        {
            return DecodedStrings[2404] ?? Decode(2404, 12695, 5);
        }
        public static string HP()
        {
            return DecodedStrings[2405] ?? Decode(2405, 12700, 5);
        }
        public static string HQ()
        {
            return DecodedStrings[2406] ?? Decode(2406, 12705, 5);
        }
        public static string HR()
        {
            return DecodedStrings[2407] ?? Decode(2407, 12710, 5);
        }
        public static string HS()
        {
            return DecodedStrings[2408] ?? Decode(2408, 12715, 5);
        }
        public static string HT()
        {
            return DecodedStrings[2409] ?? Decode(2409, 12720, 5);
        }
        public static string HU()
        {
            return DecodedStrings[2410] ?? Decode(2410, 12725, 5);
        }
        public static string HV()
        {
            return DecodedStrings[2411] ?? Decode(2411, 12730, 5);
        }
        public static string HW()
        {
            return DecodedStrings[2412] ?? Decode(2412, 12735, 5);
        }
        public static string HX()
        {
            return DecodedStrings[2413] ?? Decode(2413, 12740, 5);
        }
        public static string HY()
        {
            return DecodedStrings[2414] ?? Decode(2414, 12745, 5);
        }
        public static string HZ()
        {
            return DecodedStrings[2415] ?? Decode(2415, 12750, 5);
        }
        public static string Ha()
        {
            return DecodedStrings[2416] ?? Decode(2416, 12755, 5);
        }
        public static string Hb()
        {
            return DecodedStrings[2417] ?? Decode(2417, 12760, 5);
        }
        public static string Hc()
        {
            return DecodedStrings[2418] ?? Decode(2418, 12765, 5);
        }
        public static string Hd()
        {
            return DecodedStrings[2419] ?? Decode(2419, 12770, 5);
        }
        public static string He()
        {
            return DecodedStrings[2420] ?? Decode(2420, 12775, 5);
        }
        public static string Hf()
        {
            return DecodedStrings[2421] ?? Decode(2421, 12780, 5);
        }
        public static string Hg()
        {
            return DecodedStrings[2422] ?? Decode(2422, 12785, 5);
        }
        public static string Hh()
        {
            return DecodedStrings[2423] ?? Decode(2423, 12790, 5);
        }
        public static string Hi()
        {
            return DecodedStrings[2424] ?? Decode(2424, 12795, 5);
        }
        public static string Hj()
        {
            return DecodedStrings[2425] ?? Decode(2425, 12800, 5);
        }
        public static string Hk()
        {
            return DecodedStrings[2426] ?? Decode(2426, 12805, 5);
        }
        public static string Hl()
        {
            return DecodedStrings[2427] ?? Decode(2427, 12810, 5);
        }
        public static string Hm()
        {
            return DecodedStrings[2428] ?? Decode(2428, 12815, 5);
        }
        public static string Hn()
        {
            return DecodedStrings[2429] ?? Decode(2429, 12820, 5);
        }
        public static string Ho()
        {
            return DecodedStrings[2430] ?? Decode(2430, 12825, 5);
        }
        public static string Hp()
        {
            return DecodedStrings[2431] ?? Decode(2431, 12830, 5);
        }
        public static string Hq()
        {
            return DecodedStrings[2432] ?? Decode(2432, 12835, 5);
        }
        public static string Hr()
        {
            return DecodedStrings[2433] ?? Decode(2433, 12840, 5);
        }
        public static string Hs()
        {
            return DecodedStrings[2434] ?? Decode(2434, 12845, 5);
        }
        public static string Ht()
        {
            return DecodedStrings[2435] ?? Decode(2435, 12850, 5);
        }
        public static string Hu()
        {
            return DecodedStrings[2436] ?? Decode(2436, 12855, 5);
        }
        public static string Hv()
        {
            return DecodedStrings[2437] ?? Decode(2437, 12860, 5);
        }
        public static string Hw()
        {
            return DecodedStrings[2438] ?? Decode(2438, 12865, 5);
        }
        public static string Hx()
        {
            return DecodedStrings[2439] ?? Decode(2439, 12870, 5);
        }
        public static string Hy()
        {
            return DecodedStrings[2440] ?? Decode(2440, 12875, 5);
        }
        /// <summary>
        /// Slot 2441 at 11695 + 5 × 237 = 12880, bytes 12880 to 12884.
        /// </summary>
        public static string HyphenFormat()
        {
            return DecodedStrings[2441] ?? Decode(2441, 12880, 5);
        }
        public static string Hz()
        {
            return DecodedStrings[2442] ?? Decode(2442, 12885, 5);
        }
        public static string IA()
        {
            return DecodedStrings[2443] ?? Decode(2443, 12890, 5);
        }
        public static string IB()
        {
            return DecodedStrings[2444] ?? Decode(2444, 12895, 5);
        }
        public static string IC()
        {
            return DecodedStrings[2445] ?? Decode(2445, 12900, 5);
        }
        public static string ID()
        {
            return DecodedStrings[2446] ?? Decode(2446, 12905, 5);
        }
        public static string IE()
        {
            return DecodedStrings[2447] ?? Decode(2447, 12910, 5);
        }
        public static string IF()
        {
            return DecodedStrings[2448] ?? Decode(2448, 12915, 5);
        }
        public static string IG()
        {
            return DecodedStrings[2449] ?? Decode(2449, 12920, 5);
        }
        public static string IH()
        {
            return DecodedStrings[2450] ?? Decode(2450, 12925, 5);
        }
        public static string II()
        {
            return DecodedStrings[2451] ?? Decode(2451, 12930, 5);
        }
        public static string IJ()
        {
            return DecodedStrings[2452] ?? Decode(2452, 12935, 5);
        }
        public static string IK()
        {
            return DecodedStrings[2453] ?? Decode(2453, 12940, 5);
        }
        public static string Ic()
        {
            return DecodedStrings[2454] ?? Decode(2454, 12945, 5);
        }
        public static string Id()
        {
            return DecodedStrings[2455] ?? Decode(2455, 12950, 5);
        }
        /// <summary>
        /// Slot 2456 at 11695 + 5 × 252 = 12955.
        /// </summary>
        public static string IdleStatus()
        {
            return DecodedStrings[2456] ?? Decode(2456, 12955, 5);
        }
        public static string Ie()
        {
            return DecodedStrings[2457] ?? Decode(2457, 12960, 5);
        }
        public static string If()
        {
            return DecodedStrings[2458] ?? Decode(2458, 12965, 5);
        }
        public static string Ig()
        {
            return DecodedStrings[2459] ?? Decode(2459, 12970, 5);
        }
        public static string Ih()
        {
            return DecodedStrings[2460] ?? Decode(2460, 12975, 5);
        }
        public static string Ii()
        {
            return DecodedStrings[2461] ?? Decode(2461, 12980, 5);
        }
        public static string Ij()
        {
            return DecodedStrings[2462] ?? Decode(2462, 12985, 5);
        }
        public static string Ik()
        {
            return DecodedStrings[2463] ?? Decode(2463, 12990, 5);
        }
        /// <summary>
        /// Slot 2464 at 11695 + 5 × 260 = 12995; the two accessors after it read 13000 and 13005.
        /// </summary>
        public static string IntentPrefix()
        {
            return DecodedStrings[2464] ?? Decode(2464, 12995, 5);
        }
        public static string IntroEn()
        {
            return DecodedStrings[2465] ?? Decode(2465, 13000, 5);
        }
        public static string IntroRu()
        {
            return DecodedStrings[2466] ?? Decode(2466, 13005, 5);
        }
        public static string JI()
        {
            return DecodedStrings[2467] ?? Decode(2467, 13010, 5);
        }
        public static string JJ()
        {
            return DecodedStrings[2468] ?? Decode(2468, 13015, 5);
        }
        public static string JK()
        {
            return DecodedStrings[2469] ?? Decode(2469, 13020, 5);
        }
        public static string Ja()
        {
            return DecodedStrings[2470] ?? Decode(2470, 13025, 5);
        }
        public static string Ji()
        {
            return DecodedStrings[2471] ?? Decode(2471, 13030, 5);
        }
        public static string Jj()
        {
            return DecodedStrings[2472] ?? Decode(2472, 13035, 5);
        }
        public static string Jk()
        {
            return DecodedStrings[2473] ?? Decode(2473, 13040, 5);
        }
        public static string Jm()
        {
            return DecodedStrings[2474] ?? Decode(2474, 13045, 5);
        }
        public static string Jt()
        {
            return DecodedStrings[2475] ?? Decode(2475, 13050, 5);
        }
        public static string Ju()
        {
            return DecodedStrings[2476] ?? Decode(2476, 13055, 5);
        }
        /// <summary>
        /// Slot 2477 at 11695 + 5 × 273 = 13060.
        /// </summary>
        public static string KA()
        {
            return DecodedStrings[2477] ?? Decode(2477, 13060, 5);
        }
        public static string KB()
        {
            return DecodedStrings[2478] ?? Decode(2478, 13065, 5);
        }
        public static string KC()
        {
            return DecodedStrings[2479] ?? Decode(2479, 13070, 5);
        }
        public static string KD()
        {
            return DecodedStrings[2480] ?? Decode(2480, 13075, 5);
        }
        public static string KE()
        {
            return DecodedStrings[2481] ?? Decode(2481, 13080, 5);
        }
        public static string KF()
        {
            return DecodedStrings[2482] ?? Decode(2482, 13085, 5);
        }
        public static string KG()
        {
            return DecodedStrings[2483] ?? Decode(2483, 13090, 5);
        }
        public static string KH()
        {
            return DecodedStrings[2484] ?? Decode(2484, 13095, 5);
        }
        public static string KI()
        {
            return DecodedStrings[2485] ?? Decode(2485, 13100, 5);
        }
        public static string KJ()
        {
            return DecodedStrings[2486] ?? Decode(2486, 13105, 5);
        }
        public static string KK()
        {
            return DecodedStrings[2487] ?? Decode(2487, 13110, 5);
        }
        public static string KL()
        {
            return DecodedStrings[2488] ?? Decode(2488, 13115, 5);
        }
        public static string KM()
        {
            return DecodedStrings[2489] ?? Decode(2489, 13120, 5);
        }
        public static string KN()
        {
            return DecodedStrings[2490] ?? Decode(2490, 13125, 5);
        }
        public static string KO()
        {
            return DecodedStrings[2491] ?? Decode(2491, 13130, 5);
        }
        public static string KP()
        {
            return DecodedStrings[2492] ?? Decode(2492, 13135, 5);
        }
        public static string KQ()
        {
            return DecodedStrings[2493] ?? Decode(2493, 13140, 5);
        }
        public static string KR()
        {
            return DecodedStrings[2494] ?? Decode(2494, 13145, 5);
        }
        public static string KS()
        {
            return DecodedStrings[2495] ?? Decode(2495, 13150, 5);
        }
        public static string KT()
        {
            return DecodedStrings[2496] ?? Decode(2496, 13155, 5);
        }
        public static string KU()
        {
            return DecodedStrings[2497] ?? Decode(2497, 13160, 5);
        }
        public static string KV()
        {
            return DecodedStrings[2498] ?? Decode(2498, 13165, 5);
        }
        public static string KW()
        {
            return DecodedStrings[2499] ?? Decode(2499, 13170, 5);
        }
        public static string KX()
        {
            return DecodedStrings[2500] ?? Decode(2500, 13175, 5);
        }
        public static string KY()
        {
            return DecodedStrings[2501] ?? Decode(2501, 13180, 5);
        }
        public static string KZ()
        {
            return DecodedStrings[2502] ?? Decode(2502, 13185, 5);
        }
        public static string Ka()
        {
            return DecodedStrings[2503] ?? Decode(2503, 13190, 5);
        }
        public static string Kb()
        {
            return DecodedStrings[2504] ?? Decode(2504, 13195, 5);
        }
        public static string Kc()
        {
            return DecodedStrings[2505] ?? Decode(2505, 13200, 5);
        }
        public static string Kd()
        {
            return DecodedStrings[2506] ?? Decode(2506, 13205, 5);
        }
        public static string Ke()
        {
            return DecodedStrings[2507] ?? Decode(2507, 13210, 5);
        }
        /// <summary>
        /// Slot 2508 at 11695 + 5 × 304 = 13215.
        /// </summary>
        public static string KeyLineSeparator()
        {
            return DecodedStrings[2508] ?? Decode(2508, 13215, 5);
        }
        public static string Kf()
        {
            return DecodedStrings[2509] ?? Decode(2509, 13220, 5);
        }
        public static string Kg()
        {
            return DecodedStrings[2510] ?? Decode(2510, 13225, 5);
        }
        public static string Kh()
        {
            return DecodedStrings[2511] ?? Decode(2511, 13230, 5);
        }
        public static string Ki()
        {
            return DecodedStrings[2512] ?? Decode(2512, 13235, 5);
        }
        public static string Kj()
        {
            return DecodedStrings[2513] ?? Decode(2513, 13240, 5);
        }
        public static string Kk()
        {
            return DecodedStrings[2514] ?? Decode(2514, 13245, 5);
        }
        public static string Kl()
        {
            return DecodedStrings[2515] ?? Decode(2515, 13250, 5);
        }
        public static string Km()
        {
            return DecodedStrings[2516] ?? Decode(2516, 13255, 5);
        }
        public static string Kn()
        {
            return DecodedStrings[2517] ?? Decode(2517, 13260, 5);
        }
        public static string Ko()
        {
            return DecodedStrings[2518] ?? Decode(2518, 13265, 5);
        }
        public static string Kp()
        {
            return DecodedStrings[2519] ?? Decode(2519, 13270, 5);
        }
        public static string Kq()
        {
            return DecodedStrings[2520] ?? Decode(2520, 13275, 5);
        }
        public static string Kr()
        {
            return DecodedStrings[2521] ?? Decode(2521, 13280, 5);
        }
        /// <summary>
        /// Slot 2522 at 11695 + 5 × 318 = 13285.
        /// </summary>
        public static string Ks()
        {
            return DecodedStrings[2522] ?? Decode(2522, 13285, 5);
        }
        public static string Kt()
        {
            return DecodedStrings[2523] ?? Decode(2523, 13290, 5);
        }
        public static string Ku()
        {
            return DecodedStrings[2524] ?? Decode(2524, 13295, 5);
        }
        public static string Kv()
        {
            return DecodedStrings[2525] ?? Decode(2525, 13300, 5);
        }
        public static string Kw()
        {
            return DecodedStrings[2526] ?? Decode(2526, 13305, 5);
        }
        public static string Kx()
        {
            return DecodedStrings[2527] ?? Decode(2527, 13310, 5);
        }
        public static string Ky()
        {
            return DecodedStrings[2528] ?? Decode(2528, 13315, 5);
        }
        public static string Kz()
        {
            return DecodedStrings[2529] ?? Decode(2529, 13320, 5);
        }
        public static string LA()
        {
            return DecodedStrings[2530] ?? Decode(2530, 13325, 5);
        }
        public static string LB()
        {
            return DecodedStrings[2531] ?? Decode(2531, 13330, 5);
        }
        public static string LC()
        {
            return DecodedStrings[2532] ?? Decode(2532, 13335, 5);
        }
        public static string LD()
        {
            return DecodedStrings[2533] ?? Decode(2533, 13340, 5);
        }
        public static string LE()
        {
            return DecodedStrings[2534] ?? Decode(2534, 13345, 5);
        }
        public static string LF()
        {
            return DecodedStrings[2535] ?? Decode(2535, 13350, 5);
        }
        public static string LG()
        {
            return DecodedStrings[2536] ?? Decode(2536, 13355, 5);
        }
        public static string LH()
        {
            return DecodedStrings[2537] ?? Decode(2537, 13360, 5);
        }
        public static string LI()
        {
            return DecodedStrings[2538] ?? Decode(2538, 13365, 5);
        }
        public static string LJ()
        {
            return DecodedStrings[2539] ?? Decode(2539, 13370, 5);
        }
        public static string LK()
        {
            return DecodedStrings[2540] ?? Decode(2540, 13375, 5);
        }
        public static string LL()
        {
            return DecodedStrings[2541] ?? Decode(2541, 13380, 5);
        }
        public static string LM()
        {
            return DecodedStrings[2542] ?? Decode(2542, 13385, 5);
        }
        public static string LN()
        {
            return DecodedStrings[2543] ?? Decode(2543, 13390, 5);
        }
        public static string LO()
        {
            return DecodedStrings[2544] ?? Decode(2544, 13395, 5);
        }
        public static string LP()
        {
            return DecodedStrings[2545] ?? Decode(2545, 13400, 5);
        }
        public static string La()
        {
            return DecodedStrings[2546] ?? Decode(2546, 13405, 5);
        }
        /// <summary>
        /// Slot 2547 at 11695 + 5 × 343 = 13410.
        /// </summary>
        public static string Languages()
        {
            return DecodedStrings[2547] ?? Decode(2547, 13410, 5);
        }
        public static string Lb()
        {
            return DecodedStrings[2548] ?? Decode(2548, 13415, 5);
        }
        public static string Lc()
        {
            return DecodedStrings[2549] ?? Decode(2549, 13420, 5);
        }
        public static string Ld()
        {
            return DecodedStrings[2550] ?? Decode(2550, 13425, 5);
        }
        public static string Le()
        {
            return DecodedStrings[2551] ?? Decode(2551, 13430, 5);
        }
        public static string Lf()
        {
            return DecodedStrings[2552] ?? Decode(2552, 13435, 5);
        }
        public static string Lg()
        {
            return DecodedStrings[2553] ?? Decode(2553, 13440, 5);
        }
        public static string Lh()
        {
            return DecodedStrings[2554] ?? Decode(2554, 13445, 5);
        }
        public static string Li()
        {
            return DecodedStrings[2555] ?? Decode(2555, 13450, 5);
        }
        /// <summary>
        /// Slot 2556 at 11695 + 5 × 352 = 13455.
        /// </summary>
        public static string ListeningStatus()
        {
            return DecodedStrings[2556] ?? Decode(2556, 13455, 5);
        }
        public static string Lj()
        {
            return DecodedStrings[2557] ?? Decode(2557, 13460, 5);
        }
        public static string Lk()
        {
            return DecodedStrings[2558] ?? Decode(2558, 13465, 5);
        }
        public static string Ll()
        {
            return DecodedStrings[2559] ?? Decode(2559, 13470, 5);
        }
        public static string Lm()
        {
            return DecodedStrings[2560] ?? Decode(2560, 13475, 5);
        }
        public static string Ln()
        {
            return DecodedStrings[2561] ?? Decode(2561, 13480, 5);
        }
        public static string Lo()
        {
            return DecodedStrings[2562] ?? Decode(2562, 13485, 5);
        }
        public static string Lp()
        {
            return DecodedStrings[2563] ?? Decode(2563, 13490, 5);
        }
        public static string MA()
        {
            return DecodedStrings[2564] ?? Decode(2564, 13495, 5);
        }
        public static string MB()
        {
            return DecodedStrings[2565] ?? Decode(2565, 13500, 5);
        }
        public static string MC()
        {
            return DecodedStrings[2566] ?? Decode(2566, 13505, 5);
        }
        public static string MD()
        {
            return DecodedStrings[2567] ?? Decode(2567, 13510, 5);
        }
        public static string ME()
        {
            return DecodedStrings[2568] ?? Decode(2568, 13515, 5);
        }
        public static string MM()
        {
            return DecodedStrings[2569] ?? Decode(2569, 13520, 5);
        }
        public static string MN()
        {
            return DecodedStrings[2570] ?? Decode(2570, 13525, 5);
        }
        public static string MO()
        {
            return DecodedStrings[2571] ?? Decode(2571, 13530, 5);
        }
        public static string MP()
        {
            return DecodedStrings[2572] ?? Decode(2572, 13535, 5);
        }
        public static string MQ()
        {
            return DecodedStrings[2573] ?? Decode(2573, 13540, 5);
        }
        public static string MR()
        {
            return DecodedStrings[2574] ?? Decode(2574, 13545, 5);
        }
        public static string MS()
        {
            return DecodedStrings[2575] ?? Decode(2575, 13550, 5);
        }
        public static string MT()
        {
            return DecodedStrings[2576] ?? Decode(2576, 13555, 5);
        }
        public static string MU()
        {
            return DecodedStrings[2577] ?? Decode(2577, 13560, 5);
        }
        public static string MV()
        {
            return DecodedStrings[2578] ?? Decode(2578, 13565, 5);
        }
        public static string MW()
        {
            return DecodedStrings[2579] ?? Decode(2579, 13570, 5);
        }
        public static string MX()
        {
            return DecodedStrings[2580] ?? Decode(2580, 13575, 5);
        }
        public static string MY()
        {
            return DecodedStrings[2581] ?? Decode(2581, 13580, 5);
        }
        public static string MZ()
        {
            return DecodedStrings[2582] ?? Decode(2582, 13585, 5);
        }
        public static string Ma()
        {
            return DecodedStrings[2583] ?? Decode(2583, 13590, 5);
        }
        public static string Mb()
        {
            return DecodedStrings[2584] ?? Decode(2584, 13595, 5);
        }
        public static string Mc()
        {
            return DecodedStrings[2585] ?? Decode(2585, 13600, 5);
        }
        public static string Md()
        {
            return DecodedStrings[2586] ?? Decode(2586, 13605, 5);
        }
        public static string Me()
        {
            return DecodedStrings[2587] ?? Decode(2587, 13610, 5);
        }
        public static string Mm()
        {
            return DecodedStrings[2588] ?? Decode(2588, 13615, 5);
        }
        public static string Mn()
        {
            return DecodedStrings[2589] ?? Decode(2589, 13620, 5);
        }
        public static string Mo()
        {
            return DecodedStrings[2590] ?? Decode(2590, 13625, 5);
        }
        /// <summary>
        /// Slot 2591 at 11695 + 5 × 387 = 13630.
        /// </summary>
        public static string MoonIcon()
        {
            return DecodedStrings[2591] ?? Decode(2591, 13630, 5);
        }
        public static string Mp()
        {
            return DecodedStrings[2592] ?? Decode(2592, 13635, 5);
        }
        public static string Mq()
        {
            return DecodedStrings[2593] ?? Decode(2593, 13640, 5);
        }
        public static string Mr()
        {
            return DecodedStrings[2594] ?? Decode(2594, 13645, 5);
        }
        public static string Ms()
        {
            return DecodedStrings[2595] ?? Decode(2595, 13650, 5);
        }
        public static string Mt()
        {
            return DecodedStrings[2596] ?? Decode(2596, 13655, 5);
        }
        public static string Mu()
        {
            return DecodedStrings[2597] ?? Decode(2597, 13660, 5);
        }
        public static string Mv()
        {
            return DecodedStrings[2598] ?? Decode(2598, 13665, 5);
        }
        public static string Mw()
        {
            return DecodedStrings[2599] ?? Decode(2599, 13670, 5);
        }
        public static string Mx()
        {
            return DecodedStrings[2600] ?? Decode(2600, 13675, 5);
        }
        public static string My()
        {
            return DecodedStrings[2601] ?? Decode(2601, 13680, 5);
        }
        public static string Mz()
        {
            return DecodedStrings[2602] ?? Decode(2602, 13685, 5);
        }
        public static string NH()
        {
            return DecodedStrings[2603] ?? Decode(2603, 13690, 5);
        }
        public static string NP()
        {
            return DecodedStrings[2604] ?? Decode(2604, 13695, 5);
        }
        public static string NQ()
        {
            return DecodedStrings[2605] ?? Decode(2605, 13700, 5);
        }
        public static string NR()
        {
            return DecodedStrings[2606] ?? Decode(2606, 13705, 5);
        }
        public static string NW()
        {
            return DecodedStrings[2607] ?? Decode(2607, 13710, 5);
        }
        public static string NX()
        {
            return DecodedStrings[2608] ?? Decode(2608, 13715, 5);
        }
        public static string NY()
        {
            return DecodedStrings[2609] ?? Decode(2609, 13720, 5);
        }
        public static string NZ()
        {
            return DecodedStrings[2610] ?? Decode(2610, 13725, 5);
        }
        public static string Nf()
        {
            return DecodedStrings[2611] ?? Decode(2611, 13730, 5);
        }
        public static string Nh()
        {
            return DecodedStrings[2612] ?? Decode(2612, 13735, 5);
        }
        /// <summary>
        /// Slot 2613 at 11695 + 5 × 409 = 13740.
        /// </summary>
        public static string NoChannelsStatus()
        {
            return DecodedStrings[2613] ?? Decode(2613, 13740, 5);
        }
        public static string NoIdentityStatus()
        {
            return DecodedStrings[2614] ?? Decode(2614, 13745, 5);
        }
        public static string NoMatchesEn()
        {
            return DecodedStrings[2615] ?? Decode(2615, 13750, 5);
        }
        public static string NoMatchesRu()
        {
            return DecodedStrings[2616] ?? Decode(2616, 13755, 5);
        }
        public static string Nq()
        {
            return DecodedStrings[2617] ?? Decode(2617, 13760, 5);
        }
        public static string Nw()
        {
            return DecodedStrings[2618] ?? Decode(2618, 13765, 5);
        }
        public static string Nx()
        {
            return DecodedStrings[2619] ?? Decode(2619, 13770, 5);
        }
        public static string Ny()
        {
            return DecodedStrings[2620] ?? Decode(2620, 13775, 5);
        }
        public static string Nz()
        {
            return DecodedStrings[2621] ?? Decode(2621, 13780, 5);
        }
        public static string OA()
        {
            return DecodedStrings[2622] ?? Decode(2622, 13785, 5);
        }
        public static string OB()
        {
            return DecodedStrings[2623] ?? Decode(2623, 13790, 5);
        }
        public static string OC()
        {
            return DecodedStrings[2624] ?? Decode(2624, 13795, 5);
        }
        public static string OD()
        {
            return DecodedStrings[2625] ?? Decode(2625, 13800, 5);
        }
        public static string Oa()
        {
            return DecodedStrings[2626] ?? Decode(2626, 13805, 5);
        }
        public static string Ob()
        {
            return DecodedStrings[2627] ?? Decode(2627, 13810, 5);
        }
        public static string Oc()
        {
            return DecodedStrings[2628] ?? Decode(2628, 13815, 5);
        }
        public static string On()
        {
            return DecodedStrings[2629] ?? Decode(2629, 13820, 5);
        }
        public static string Oo()
        {
            return DecodedStrings[2630] ?? Decode(2630, 13825, 5);
        }
        public static string Pb()
        {
            return DecodedStrings[2631] ?? Decode(2631, 13830, 5);
        }
        /// <summary>
        /// Slot 2632 at 11695 + 5 × 428 = 13835.
        /// </summary>
        public static string PickerTitle()
        {
            return DecodedStrings[2632] ?? Decode(2632, 13835, 5);
        }
        public static string PipeRoot()
        {
            return DecodedStrings[2633] ?? Decode(2633, 13840, 5);
        }
        public static string PrivacyNoteEn()
        {
            return DecodedStrings[2634] ?? Decode(2634, 13845, 5);
        }
        public static string PrivacyNoteRu()
        {
            return DecodedStrings[2635] ?? Decode(2635, 13850, 5);
        }
        public static string PrivateChatEn()
        {
            return DecodedStrings[2636] ?? Decode(2636, 13855, 5);
        }
        public static string PrivateChatRu()
        {
            return DecodedStrings[2637] ?? Decode(2637, 13860, 5);
        }
        public static string ProxyEnabledHintEn()
        {
            return DecodedStrings[2638] ?? Decode(2638, 13865, 5);
        }
        public static string ProxyEnabledHintRu()
        {
            return DecodedStrings[2639] ?? Decode(2639, 13870, 5);
        }
        public static string ProxyOptionalHintEn()
        {
            return DecodedStrings[2640] ?? Decode(2640, 13875, 5);
        }
        public static string ProxyOptionalHintRu()
        {
            return DecodedStrings[2641] ?? Decode(2641, 13880, 5);
        }
        /// <summary>
        /// Slot 2642 at 11695 + 5 × 438 = 13885.
        /// </summary>
        public static string ProxySeparator()
        {
            return DecodedStrings[2642] ?? Decode(2642, 13885, 5);
        }
        public static string QA()
        {
            return DecodedStrings[2643] ?? Decode(2643, 13890, 5);
        }
        public static string QG()
        {
            return DecodedStrings[2644] ?? Decode(2644, 13895, 5);
        }
        public static string QH()
        {
            return DecodedStrings[2645] ?? Decode(2645, 13900, 5);
        }
        public static string QI()
        {
            return DecodedStrings[2646] ?? Decode(2646, 13905, 5);
        }
        /// <summary>
        /// Slot 2647 at 11695 + 5 × 443 = 13910.
        /// </summary>
        public static string QJ()
        {
            return DecodedStrings[2647] ?? Decode(2647, 13910, 5);
        }
        public static string QK()
        {
            return DecodedStrings[2648] ?? Decode(2648, 13915, 5);
        }
        public static string QL()
        {
            return DecodedStrings[2649] ?? Decode(2649, 13920, 5);
        }
        public static string QM()
        {
            return DecodedStrings[2650] ?? Decode(2650, 13925, 5);
        }
        public static string QN()
        {
            return DecodedStrings[2651] ?? Decode(2651, 13930, 5);
        }
        public static string QO()
        {
            return DecodedStrings[2652] ?? Decode(2652, 13935, 5);
        }
        public static string QP()
        {
            return DecodedStrings[2653] ?? Decode(2653, 13940, 5);
        }
        public static string QQ()
        {
            return DecodedStrings[2654] ?? Decode(2654, 13945, 5);
        }
        public static string QR()
        {
            return DecodedStrings[2655] ?? Decode(2655, 13950, 5);
        }
        public static string QS()
        {
            return DecodedStrings[2656] ?? Decode(2656, 13955, 5);
        }
        public static string QT()
        {
            return DecodedStrings[2657] ?? Decode(2657, 13960, 5);
        }
        public static string QU()
        {
            return DecodedStrings[2658] ?? Decode(2658, 13965, 5);
        }
        public static string QV()
        {
            return DecodedStrings[2659] ?? Decode(2659, 13970, 5);
        }
        public static string QW()
        {
            return DecodedStrings[2660] ?? Decode(2660, 13975, 5);
        }
        public static string QX()
        {
            return DecodedStrings[2661] ?? Decode(2661, 13980, 5);
        }
        public static string QY()
        {
            return DecodedStrings[2662] ?? Decode(2662, 13985, 5);
        }
        public static string QZ()
        {
            return DecodedStrings[2663] ?? Decode(2663, 13990, 5);
        }
        public static string Qf()
        {
            return DecodedStrings[2664] ?? Decode(2664, 13995, 5);
        }
        public static string Qg()
        {
            return DecodedStrings[2665] ?? Decode(2665, 14000, 5);
        }
        public static string Qh()
        {
            return DecodedStrings[2666] ?? Decode(2666, 14005, 5);
        }
        public static string Qi()
        {
            return DecodedStrings[2667] ?? Decode(2667, 14010, 5);
        }
        public static string Qj()
        {
            return DecodedStrings[2668] ?? Decode(2668, 14015, 5);
        }
        public static string Qk()
        {
            return DecodedStrings[2669] ?? Decode(2669, 14020, 5);
        }
        public static string Ql()
        {
            return DecodedStrings[2670] ?? Decode(2670, 14025, 5);
        }
        public static string Qm()
        {
            return DecodedStrings[2671] ?? Decode(2671, 14030, 5);
        }
        public static string Qn()
        {
            return DecodedStrings[2672] ?? Decode(2672, 14035, 5);
        }
        public static string Qo()
        {
            return DecodedStrings[2673] ?? Decode(2673, 14040, 5);
        }
        public static string Qp()
        {
            return DecodedStrings[2674] ?? Decode(2674, 14045, 5);
        }
        public static string Qq()
        {
            return DecodedStrings[2675] ?? Decode(2675, 14050, 5);
        }
        public static string Qr()
        {
            return DecodedStrings[2676] ?? Decode(2676, 14055, 5);
        }
        public static string Qs()
        {
            return DecodedStrings[2677] ?? Decode(2677, 14060, 5);
        }
        public static string Qt()
        {
            return DecodedStrings[2678] ?? Decode(2678, 14065, 5);
        }
        public static string Qu()
        {
            return DecodedStrings[2679] ?? Decode(2679, 14070, 5);
        }
        public static string Qv()
        {
            return DecodedStrings[2680] ?? Decode(2680, 14075, 5);
        }
        public static string Qw()
        {
            return DecodedStrings[2681] ?? Decode(2681, 14080, 5);
        }
        public static string Qx()
        {
            return DecodedStrings[2682] ?? Decode(2682, 14085, 5);
        }
        public static string Qy()
        {
            return DecodedStrings[2683] ?? Decode(2683, 14090, 5);
        }
        public static string Qz()
        {
            return DecodedStrings[2684] ?? Decode(2684, 14095, 5);
        }
        /// <summary>
        /// Slot 2685 at 11695 + 5 × 481 = 14100.
        /// </summary>
        public static string RA()
        {
            return DecodedStrings[2685] ?? Decode(2685, 14100, 5);
        }
        public static string RB()
        {
            return DecodedStrings[2686] ?? Decode(2686, 14105, 5);
        }
        public static string RC()
        {
            return DecodedStrings[2687] ?? Decode(2687, 14110, 5);
        }
        public static string RD()
        {
            return DecodedStrings[2688] ?? Decode(2688, 14115, 5);
        }
        public static string RE()
        {
            return DecodedStrings[2689] ?? Decode(2689, 14120, 5);
        }
        public static string RF()
        {
            return DecodedStrings[2690] ?? Decode(2690, 14125, 5);
        }
        public static string RG()
        {
            return DecodedStrings[2691] ?? Decode(2691, 14130, 5);
        }
        public static string RH()
        {
            return DecodedStrings[2692] ?? Decode(2692, 14135, 5);
        }
        public static string RI()
        {
            return DecodedStrings[2693] ?? Decode(2693, 14140, 5);
        }
        public static string RJ()
        {
            return DecodedStrings[2694] ?? Decode(2694, 14145, 5);
        }
        public static string RK()
        {
            return DecodedStrings[2695] ?? Decode(2695, 14150, 5);
        }
        public static string RL()
        {
            return DecodedStrings[2696] ?? Decode(2696, 14155, 5);
        }
        public static string RM()
        {
            return DecodedStrings[2697] ?? Decode(2697, 14160, 5);
        }
        public static string RN()
        {
            return DecodedStrings[2698] ?? Decode(2698, 14165, 5);
        }
        public static string RO()
        {
            return DecodedStrings[2699] ?? Decode(2699, 14170, 5);
        }
        public static string RP()
        {
            return DecodedStrings[2700] ?? Decode(2700, 14175, 5);
        }
        public static string RQ()
        {
            return DecodedStrings[2701] ?? Decode(2701, 14180, 5);
        }
        public static string RR()
        {
            return DecodedStrings[2702] ?? Decode(2702, 14185, 5);
        }
        public static string RS()
        {
            return DecodedStrings[2703] ?? Decode(2703, 14190, 5);
        }
        public static string RT()
        {
            return DecodedStrings[2704] ?? Decode(2704, 14195, 5);
        }
        public static string RU()
        {
            return DecodedStrings[2705] ?? Decode(2705, 14200, 5);
        }
        public static string RV()
        {
            return DecodedStrings[2706] ?? Decode(2706, 14205, 5);
        }
        public static string RW()
        {
            return DecodedStrings[2707] ?? Decode(2707, 14210, 5);
        }
        public static string RX()
        {
            return DecodedStrings[2708] ?? Decode(2708, 14215, 5);
        }
        public static string RY()
        {
            return DecodedStrings[2709] ?? Decode(2709, 14220, 5);
        }
        public static string RZ()
        {
            return DecodedStrings[2710] ?? Decode(2710, 14225, 5);
        }
        public static string Ra()
        {
            return DecodedStrings[2711] ?? Decode(2711, 14230, 5);
        }
        /// <summary>
        /// Slot 2712 at 11695 + 5 × 508 = 14235; the next two accessors read 14240 and 14245.
        /// </summary>
        public static string RangeDash()
        {
            return DecodedStrings[2712] ?? Decode(2712, 14235, 5);
        }
        public static string RangeHint()
        {
            return DecodedStrings[2713] ?? Decode(2713, 14240, 5);
        }
        public static string RangeOf()
        {
            return DecodedStrings[2714] ?? Decode(2714, 14245, 5);
        }
        public static string Rb()
        {
            return DecodedStrings[2715] ?? Decode(2715, 14250, 5);
        }
        public static string Rc()
        {
            return DecodedStrings[2716] ?? Decode(2716, 14255, 5);
        }
        public static string Rd()
        {
            return DecodedStrings[2717] ?? Decode(2717, 14260, 5);
        }
        public static string Re()
        {
            return DecodedStrings[2718] ?? Decode(2718, 14265, 5);
        }
        /// <summary>
        /// Slot 2719 at 11695 + 5 × 515 = 14270.
        /// </summary>
        public static string ResponseTooLarge()
        {
            return DecodedStrings[2719] ?? Decode(2719, 14270, 5);
        }
        public static string Rf()
        {
            return DecodedStrings[2720] ?? Decode(2720, 14275, 5);
        }
        public static string Rg()
        {
            return DecodedStrings[2721] ?? Decode(2721, 14280, 5);
        }
        public static string Rh()
        {
            return DecodedStrings[2722] ?? Decode(2722, 14285, 5);
        }
        public static string Ri()
        {
            return DecodedStrings[2723] ?? Decode(2723, 14290, 5);
        }
        /// <summary>
        /// Slot 2724 at 11695 + 5 × 520 = 14295.
        /// </summary>
        public static string RiffTag()
        {
            return DecodedStrings[2724] ?? Decode(2724, 14295, 5);
        }
        public static string Rj()
        {
            return DecodedStrings[2725] ?? Decode(2725, 14300, 5);
        }
        public static string Rk()
        {
            return DecodedStrings[2726] ?? Decode(2726, 14305, 5);
        }
        public static string Rl()
        {
            return DecodedStrings[2727] ?? Decode(2727, 14310, 5);
        }
        public static string Rm()
        {
            return DecodedStrings[2728] ?? Decode(2728, 14315, 5);
        }
        public static string Rn()
        {
            return DecodedStrings[2729] ?? Decode(2729, 14320, 5);
        }
        public static string Ro()
        {
            return DecodedStrings[2730] ?? Decode(2730, 14325, 5);
        }
        public static string Rp()
        {
            return DecodedStrings[2731] ?? Decode(2731, 14330, 5);
        }
        public static string Rq()
        {
            return DecodedStrings[2732] ?? Decode(2732, 14335, 5);
        }
        public static string Rr()
        {
            return DecodedStrings[2733] ?? Decode(2733, 14340, 5);
        }
        public static string Rs()
        {
            return DecodedStrings[2734] ?? Decode(2734, 14345, 5);
        }
        public static string Rt()
        {
            return DecodedStrings[2735] ?? Decode(2735, 14350, 5);
        }
        public static string Ru()
        {
            return DecodedStrings[2736] ?? Decode(2736, 14355, 5);
        }
        public static string Rv()
        {
            return DecodedStrings[2737] ?? Decode(2737, 14360, 5);
        }
        public static string Rw()
        {
            return DecodedStrings[2738] ?? Decode(2738, 14365, 5);
        }
        public static string Rx()
        {
            return DecodedStrings[2739] ?? Decode(2739, 14370, 5);
        }
        public static string Ry()
        {
            return DecodedStrings[2740] ?? Decode(2740, 14375, 5);
        }
        public static string Rz()
        {
            return DecodedStrings[2741] ?? Decode(2741, 14380, 5);
        }
        public static string SZ()
        {
            return DecodedStrings[2742] ?? Decode(2742, 14385, 5);
        }
        public static string SearchHintEn()
        {
            return DecodedStrings[2743] ?? Decode(2743, 14390, 5);
        }
        public static string SearchHintRu()
        {
            return DecodedStrings[2744] ?? Decode(2744, 14395, 5);
        }
        public static string SearchIcon()
        {
            return DecodedStrings[2745] ?? Decode(2745, 14400, 5);
        }
        /// <summary>
        /// Slot 2746 at 11695 + 5 × 542 = 14405.
        /// </summary>
        public static string ServiceName()
        {
            return DecodedStrings[2746] ?? Decode(2746, 14405, 5);
        }
        public static string SlashIcon()
        {
            return DecodedStrings[2747] ?? Decode(2747, 14410, 5);
        }
        public static string StatusPrefix()
        {
            return DecodedStrings[2748] ?? Decode(2748, 14415, 5);
        }
        public static string SunIcon()
        {
            return DecodedStrings[2749] ?? Decode(2749, 14420, 5);
        }
        public static string Sy()
        {
            return DecodedStrings[2750] ?? Decode(2750, 14425, 5);
        }
        public static string Sz()
        {
            return DecodedStrings[2751] ?? Decode(2751, 14430, 5);
        }
        /// <summary>
        /// Slot 2752 at 11695 + 5 × 548 = 14435.
        /// </summary>
        public static string TA()
        {
            return DecodedStrings[2752] ?? Decode(2752, 14435, 5);
        }
        public static string TB()
        {
            return DecodedStrings[2753] ?? Decode(2753, 14440, 5);
        }
        public static string TC()
        {
            return DecodedStrings[2754] ?? Decode(2754, 14445, 5);
        }
        public static string TD()
        {
            return DecodedStrings[2755] ?? Decode(2755, 14450, 5);
        }
        public static string TE()
        {
            return DecodedStrings[2756] ?? Decode(2756, 14455, 5);
        }
        public static string TM()
        {
            return DecodedStrings[2757] ?? Decode(2757, 14460, 5);
        }
        public static string TN()
        {
            return DecodedStrings[2758] ?? Decode(2758, 14465, 5);
        }
        public static string TO()
        {
            return DecodedStrings[2759] ?? Decode(2759, 14470, 5);
        }
        public static string TP()
        {
            return DecodedStrings[2760] ?? Decode(2760, 14475, 5);
        }
        public static string TQ()
        {
            return DecodedStrings[2761] ?? Decode(2761, 14480, 5);
        }
        public static string TR()
        {
            return DecodedStrings[2762] ?? Decode(2762, 14485, 5);
        }
        public static string TS()
        {
            return DecodedStrings[2763] ?? Decode(2763, 14490, 5);
        }
        public static string TT()
        {
            return DecodedStrings[2764] ?? Decode(2764, 14495, 5);
        }
        public static string TU()
        {
            return DecodedStrings[2765] ?? Decode(2765, 14500, 5);
        }
        public static string TV()
        {
            return DecodedStrings[2766] ?? Decode(2766, 14505, 5);
        }
        public static string TW()
        {
            return DecodedStrings[2767] ?? Decode(2767, 14510, 5);
        }
        public static string Ta()
        {
            return DecodedStrings[2768] ?? Decode(2768, 14515, 5);
        }
        public static string Tb()
        {
            return DecodedStrings[2769] ?? Decode(2769, 14520, 5);
        }
        public static string Tc()
        {
            return DecodedStrings[2770] ?? Decode(2770, 14525, 5);
        }
        public static string Td()
        {
            return DecodedStrings[2771] ?? Decode(2771, 14530, 5);
        }
        /// <summary>
        /// Slot 2772 at 11695 + 5 × 568 = 14535.
        /// </summary>
        public static string Tm()
        {
            return DecodedStrings[2772] ?? Decode(2772, 14535, 5);
        }
        public static string Tn()
        {
            return DecodedStrings[2773] ?? Decode(2773, 14540, 5);
        }
        public static string To()
        {
            return DecodedStrings[2774] ?? Decode(2774, 14545, 5);
        }
        public static string Tp()
        {
            return DecodedStrings[2775] ?? Decode(2775, 14550, 5);
        }
        public static string Tq()
        {
            return DecodedStrings[2776] ?? Decode(2776, 14555, 5);
        }
        public static string Tr()
        {
            return DecodedStrings[2777] ?? Decode(2777, 14560, 5);
        }
        public static string Ts()
        {
            return DecodedStrings[2778] ?? Decode(2778, 14565, 5);
        }
        public static string Tt()
        {
            return DecodedStrings[2779] ?? Decode(2779, 14570, 5);
        }
        public static string Tu()
        {
            return DecodedStrings[2780] ?? Decode(2780, 14575, 5);
        }
        public static string Tv()
        {
            return DecodedStrings[2781] ?? Decode(2781, 14580, 5);
        }
        public static string UA()
        {
            return DecodedStrings[2782] ?? Decode(2782, 14585, 5);
        }
        public static string UB()
        {
            return DecodedStrings[2783] ?? Decode(2783, 14590, 5);
        }
        public static string UK()
        {
            return DecodedStrings[2784] ?? Decode(2784, 14595, 5);
        }
        public static string UL()
        {
            return DecodedStrings[2785] ?? Decode(2785, 14600, 5);
        }
        public static string UM()
        {
            return DecodedStrings[2786] ?? Decode(2786, 14605, 5);
        }
        public static string UN()
        {
            return DecodedStrings[2787] ?? Decode(2787, 14610, 5);
        }
        public static string Ua()
        {
            return DecodedStrings[2788] ?? Decode(2788, 14615, 5);
        }
        public static string Uk()
        {
            return DecodedStrings[2789] ?? Decode(2789, 14620, 5);
        }
        public static string Ul()
        {
            return DecodedStrings[2790] ?? Decode(2790, 14625, 5);
        }
        public static string Um()
        {
            return DecodedStrings[2791] ?? Decode(2791, 14630, 5);
        }
        /// <summary>
        /// Slot 2792 at 11695 + 5 × 588 = 14635.
        /// </summary>
        public static string UnknownChannelStatus()
        {
            return DecodedStrings[2792] ?? Decode(2792, 14635, 5);
        }
        public static string UnknownTemperature()
        {
            return DecodedStrings[2793] ?? Decode(2793, 14640, 5);
        }
        public static string UseProxyEn()
        {
            return DecodedStrings[2794] ?? Decode(2794, 14645, 5);
        }
        public static string UseProxyRu()
        {
            return DecodedStrings[2795] ?? Decode(2795, 14650, 5);
        }
        /// <summary>
        /// Slot 2796 at 11695 + 5 × 592 = 14655, bytes 14655 to 14659.
        /// </summary>
        public static string UserAgent()
        {
            return DecodedStrings[2796] ?? Decode(2796, 14655, 5);
        }
        public static string VG()
        {
            return DecodedStrings[2797] ?? Decode(2797, 14660, 5);
        }
        public static string VH()
        {
            return DecodedStrings[2798] ?? Decode(2798, 14665, 5);
        }
        public static string VI()
        {
            return DecodedStrings[2799] ?? Decode(2799, 14670, 5);
        }
        public static string VJ()
        {
            return DecodedStrings[2800] ?? Decode(2800, 14675, 5);
        }
        public static string VK()
        {
            return DecodedStrings[2801] ?? Decode(2801, 14680, 5);
        }
        /// <summary>
        /// Slot 2802 at 11695 + 5 × 598 = 14685; the two accessors after it take 14690 and 14695.
        /// </summary>
        public static string VencordConnectedStatus()
        {
            return DecodedStrings[2802] ?? Decode(2802, 14685, 5);
        }
        public static string VencordMissingStatus()
        {
            return DecodedStrings[2803] ?? Decode(2803, 14690, 5);
        }
        public static string VencordWaitingStatus()
        {
            return DecodedStrings[2804] ?? Decode(2804, 14695, 5);
        }
        public static string Vf()
        {
            return DecodedStrings[2805] ?? Decode(2805, 14700, 5);
        }
        public static string Vh()
        {
            return DecodedStrings[2806] ?? Decode(2806, 14705, 5);
        }
        public static string Vi()
        {
            return DecodedStrings[2807] ?? Decode(2807, 14710, 5);
        }
        public static string Vj()
        {
            return DecodedStrings[2808] ?? Decode(2808, 14715, 5);
        }
        /// <summary>
        /// Slot 2809 at 11695 + 5 × 605 = 14720.
        /// </summary>
        public static string VoiceDescription()
        {
            return DecodedStrings[2809] ?? Decode(2809, 14720, 5);
        }
        public static string VoiceDisableLabel()
        {
            return DecodedStrings[2810] ?? Decode(2810, 14725, 5);
        }
        public static string VoiceEnableLabel()
        {
            return DecodedStrings[2811] ?? Decode(2811, 14730, 5);
        }
        public static string VoiceFooterLink()
        {
            return DecodedStrings[2812] ?? Decode(2812, 14735, 5);
        }
        public static string VoiceHeader()
        {
            return DecodedStrings[2813] ?? Decode(2813, 14740, 5);
        }
        public static string VoiceHeadline()
        {
            return DecodedStrings[2814] ?? Decode(2814, 14745, 5);
        }
        public static string VoiceHelpUrl()
        {
            return DecodedStrings[2815] ?? Decode(2815, 14750, 5);
        }
        public static string VoiceStartingLabel()
        {
            return DecodedStrings[2816] ?? Decode(2816, 14755, 5);
        }
        public static string VoiceStopLabel()
        {
            return DecodedStrings[2817] ?? Decode(2817, 14760, 5);
        }
        public static string VoiceSubtitle()
        {
            return DecodedStrings[2818] ?? Decode(2818, 14765, 5);
        }
        public static string VoiceWindowTitle()
        {
            return DecodedStrings[2819] ?? Decode(2819, 14770, 5);
        }
        public static string WatchingPrefix()
        {
            return DecodedStrings[2820] ?? Decode(2820, 14775, 5);
        }
        public static string WatchingStatus()
        {
            return DecodedStrings[2821] ?? Decode(2821, 14780, 5);
        }
        /// <summary>
        /// Slot 2822 at 11695 + 5 × 618 = 14785.
        /// </summary>
        public static string WaveFmtTag()
        {
            return DecodedStrings[2822] ?? Decode(2822, 14785, 5);
        }
        /// <summary>
        /// Slot 2823 at 14790, five bytes after the previous accessor.
        /// </summary>
        public static string WeatherForecastRequest()
        {
            return DecodedStrings[2823] ?? Decode(2823, 14790, 5);
        }
        public static string WeatherForecastSuffix()
        {
            return DecodedStrings[2824] ?? Decode(2824, 14795, 5);
        }
        public static string WeatherKeyCode()
        {
            return DecodedStrings[2825] ?? Decode(2825, 14800, 5);
        }
        public static string WeatherKeyCurrent()
        {
            return DecodedStrings[2826] ?? Decode(2826, 14805, 5);
        }
        public static string WeatherKeyHourly()
        {
            return DecodedStrings[2827] ?? Decode(2827, 14810, 5);
        }
        public static string WeatherKeyIsDay()
        {
            return DecodedStrings[2828] ?? Decode(2828, 14815, 5);
        }
        public static string WeatherKeyRain()
        {
            return DecodedStrings[2829] ?? Decode(2829, 14820, 5);
        }
        public static string WeatherKeyTemperature()
        {
            return DecodedStrings[2830] ?? Decode(2830, 14825, 5);
        }
        public static string WeatherKeyTimestamp()
        {
            return DecodedStrings[2831] ?? Decode(2831, 14830, 5);
        }
        public static string WeatherKeyWind()
        {
            return DecodedStrings[2832] ?? Decode(2832, 14835, 5);
        }
        public static string WeatherLongitudeParameter()
        {
            return DecodedStrings[2833] ?? Decode(2833, 14840, 5);
        }
        public static string WeatherUpdatePrefix()
        {
            return DecodedStrings[2834] ?? Decode(2834, 14845, 5);
        }
        public static string WhitePattern()
        {
            return DecodedStrings[2835] ?? Decode(2835, 14850, 5);
        }
        /// <summary>
        /// Slot 2836 at 11695 + 5 × 632 = 14855.
        /// </summary>
        public static string WindUnitSuffix()
        {
            return DecodedStrings[2836] ?? Decode(2836, 14855, 5);
        }
        /// <summary>
        /// Slot 2837 at 11695 + 5 × 633 = 14860; the lower-case names from here on keep the same
        /// arithmetic.
        /// </summary>
        public static string bN()
        {
            return DecodedStrings[2837] ?? Decode(2837, 14860, 5);
        }
        public static string dF()
        {
            return DecodedStrings[2838] ?? Decode(2838, 14865, 5);
        }
        public static string dI()
        {
            return DecodedStrings[2839] ?? Decode(2839, 14870, 5);
        }
        public static string dK()
        {
            return DecodedStrings[2840] ?? Decode(2840, 14875, 5);
        }
        public static string dL()
        {
            return DecodedStrings[2841] ?? Decode(2841, 14880, 5);
        }
        public static string dN()
        {
            return DecodedStrings[2842] ?? Decode(2842, 14885, 5);
        }
        public static string dX()
        {
            return DecodedStrings[2843] ?? Decode(2843, 14890, 5);
        }
        public static string dY()
        {
            return DecodedStrings[2844] ?? Decode(2844, 14895, 5);
        }
        public static string dk()
        {
            return DecodedStrings[2845] ?? Decode(2845, 14900, 5);
        }
        public static string dr()
        {
            return DecodedStrings[2846] ?? Decode(2846, 14905, 5);
        }
        public static string dx()
        {
            return DecodedStrings[2847] ?? Decode(2847, 14910, 5);
        }
        public static string dz()
        {
            return DecodedStrings[2848] ?? Decode(2848, 14915, 5);
        }
        /// <summary>
        /// Slot 2849 at 11695 + 5 × 645 = 14920.
        /// </summary>
        public static string eA()
        {
            return DecodedStrings[2849] ?? Decode(2849, 14920, 5);
        }
        public static string eB()
        {
            return DecodedStrings[2850] ?? Decode(2850, 14925, 5);
        }
        public static string eC()
        {
            return DecodedStrings[2851] ?? Decode(2851, 14930, 5);
        }
        public static string eI()
        {
            return DecodedStrings[2852] ?? Decode(2852, 14935, 5);
        }
        public static string eS()
        {
            return DecodedStrings[2853] ?? Decode(2853, 14940, 5);
        }
        public static string eY()
        {
            return DecodedStrings[2854] ?? Decode(2854, 14945, 5);
        }
        public static string eZ()
        {
            return DecodedStrings[2855] ?? Decode(2855, 14950, 5);
        }
        public static string ea()
        {
            return DecodedStrings[2856] ?? Decode(2856, 14955, 5);
        }
        public static string eb()
        {
            return DecodedStrings[2857] ?? Decode(2857, 14960, 5);
        }
        public static string ec()
        {
            return DecodedStrings[2858] ?? Decode(2858, 14965, 5);
        }
        public static string eh()
        {
            return DecodedStrings[2859] ?? Decode(2859, 14970, 5);
        }
        public static string eq()
        {
            return DecodedStrings[2860] ?? Decode(2860, 14975, 5);
        }
        public static string et()
        {
            return DecodedStrings[2861] ?? Decode(2861, 14980, 5);
        }
        public static string eu()
        {
            return DecodedStrings[2862] ?? Decode(2862, 14985, 5);
        }
        public static string ey()
        {
            return DecodedStrings[2863] ?? Decode(2863, 14990, 5);
        }
        public static string ez()
        {
            return DecodedStrings[2864] ?? Decode(2864, 14995, 5);
        }
        /// <summary>
        /// Slot 2865 at 11695 + 5 × 661 = 15000.
        /// </summary>
        public static string fA()
        {
            return DecodedStrings[2865] ?? Decode(2865, 15000, 5);
        }
        public static string fB()
        {
            return DecodedStrings[2866] ?? Decode(2866, 15005, 5);
        }
        public static string fC()
        {
            return DecodedStrings[2867] ?? Decode(2867, 15010, 5);
        }
        public static string fE()
        {
            return DecodedStrings[2868] ?? Decode(2868, 15015, 5);
        }
        public static string fF()
        {
            return DecodedStrings[2869] ?? Decode(2869, 15020, 5);
        }
        public static string fG()
        {
            return DecodedStrings[2870] ?? Decode(2870, 15025, 5);
        }
        public static string fS()
        {
            return DecodedStrings[2871] ?? Decode(2871, 15030, 5);
        }
        public static string fT()
        {
            return DecodedStrings[2872] ?? Decode(2872, 15035, 5);
        }
        public static string fU()
        {
            return DecodedStrings[2873] ?? Decode(2873, 15040, 5);
        }
        public static string fV()
        {
            return DecodedStrings[2874] ?? Decode(2874, 15045, 5);
        }
        public static string fW()
        {
            return DecodedStrings[2875] ?? Decode(2875, 15050, 5);
        }
        public static string fX()
        {
            return DecodedStrings[2876] ?? Decode(2876, 15055, 5);
        }
        public static string fY()
        {
            return DecodedStrings[2877] ?? Decode(2877, 15060, 5);
        }
        public static string fZ()
        {
            return DecodedStrings[2878] ?? Decode(2878, 15065, 5);
        }
        public static string fa()
        {
            return DecodedStrings[2879] ?? Decode(2879, 15070, 5);
        }
        public static string fb()
        {
            return DecodedStrings[2880] ?? Decode(2880, 15075, 5);
        }
        public static string fd()
        {
            return DecodedStrings[2881] ?? Decode(2881, 15080, 5);
        }
        public static string ff()
        {
            return DecodedStrings[2882] ?? Decode(2882, 15085, 5);
        }
        public static string fp()
        {
            return DecodedStrings[2883] ?? Decode(2883, 15090, 5);
        }
        public static string fr()
        {
            return DecodedStrings[2884] ?? Decode(2884, 15095, 5);
        }
        public static string fs()
        {
            return DecodedStrings[2885] ?? Decode(2885, 15100, 5);
        }
        public static string ft()
        {
            return DecodedStrings[2886] ?? Decode(2886, 15105, 5);
        }
        public static string fu()
        {
            return DecodedStrings[2887] ?? Decode(2887, 15110, 5);
        }
        public static string fv()
        {
            return DecodedStrings[2888] ?? Decode(2888, 15115, 5);
        }
        public static string fw()
        {
            return DecodedStrings[2889] ?? Decode(2889, 15120, 5);
        }
        public static string fx()
        {
            return DecodedStrings[2890] ?? Decode(2890, 15125, 5);
        }
        public static string fy()
        {
            return DecodedStrings[2891] ?? Decode(2891, 15130, 5);
        }
        public static string fz()
        {
            return DecodedStrings[2892] ?? Decode(2892, 15135, 5);
        }
        /// <summary>
        /// Slot 2893 at 11695 + 5 × 689 = 15140.
        /// </summary>
        public static string gA()
        {
            return DecodedStrings[2893] ?? Decode(2893, 15140, 5);
        }
        public static string gB()
        {
            return DecodedStrings[2894] ?? Decode(2894, 15145, 5);
        }
        public static string gC()
        {
            return DecodedStrings[2895] ?? Decode(2895, 15150, 5);
        }
        public static string gD()
        {
            return DecodedStrings[2896] ?? Decode(2896, 15155, 5);
        }
        /// <summary>
        /// Slot 2897 at 11695 + 5 × 693 = 15160.
        /// </summary>
        public static string gE()
        {
            return DecodedStrings[2897] ?? Decode(2897, 15160, 5);
        }
        public static string gF()
        {
            return DecodedStrings[2898] ?? Decode(2898, 15165, 5);
        }
        public static string gG()
        {
            return DecodedStrings[2899] ?? Decode(2899, 15170, 5);
        }
        public static string gH()
        {
            return DecodedStrings[2900] ?? Decode(2900, 15175, 5);
        }
        public static string gI()
        {
            return DecodedStrings[2901] ?? Decode(2901, 15180, 5);
        }
        public static string gJ()
        {
            return DecodedStrings[2902] ?? Decode(2902, 15185, 5);
        }
        public static string gK()
        {
            return DecodedStrings[2903] ?? Decode(2903, 15190, 5);
        }
        public static string gL()
        {
            return DecodedStrings[2904] ?? Decode(2904, 15195, 5);
        }
        public static string gM()
        {
            return DecodedStrings[2905] ?? Decode(2905, 15200, 5);
        }
        public static string gN()
        {
            return DecodedStrings[2906] ?? Decode(2906, 15205, 5);
        }
        public static string gO()
        {
            return DecodedStrings[2907] ?? Decode(2907, 15210, 5);
        }
        public static string gP()
        {
            return DecodedStrings[2908] ?? Decode(2908, 15215, 5);
        }
        public static string gQ()
        {
            return DecodedStrings[2909] ?? Decode(2909, 15220, 5);
        }
        public static string gR()
        {
            return DecodedStrings[2910] ?? Decode(2910, 15225, 5);
        }
        public static string gS()
        {
            return DecodedStrings[2911] ?? Decode(2911, 15230, 5);
        }
        public static string gT()
        {
            return DecodedStrings[2912] ?? Decode(2912, 15235, 5);
        }
        public static string gU()
        {
            return DecodedStrings[2913] ?? Decode(2913, 15240, 5);
        }
        public static string gV()
        {
            return DecodedStrings[2914] ?? Decode(2914, 15245, 5);
        }
        public static string gW()
        {
            return DecodedStrings[2915] ?? Decode(2915, 15250, 5);
        }
        public static string gX()
        {
            return DecodedStrings[2916] ?? Decode(2916, 15255, 5);
        }
        public static string gY()
        {
            return DecodedStrings[2917] ?? Decode(2917, 15260, 5);
        }
        public static string gZ()
        {
            return DecodedStrings[2918] ?? Decode(2918, 15265, 5);
        }
        public static string ga()
        {
            return DecodedStrings[2919] ?? Decode(2919, 15270, 5);
        }
        public static string gb()
        {
            return DecodedStrings[2920] ?? Decode(2920, 15275, 5);
        }
        public static string gc()
        {
            return DecodedStrings[2921] ?? Decode(2921, 15280, 5);
        }
        public static string gd()
        {
            return DecodedStrings[2922] ?? Decode(2922, 15285, 5);
        }
        public static string ge()
        {
            return DecodedStrings[2923] ?? Decode(2923, 15290, 5);
        }
        public static string gf()
        {
            return DecodedStrings[2924] ?? Decode(2924, 15295, 5);
        }
        public static string gg()
        {
            return DecodedStrings[2925] ?? Decode(2925, 15300, 5);
        }
        public static string gh()
        {
            return DecodedStrings[2926] ?? Decode(2926, 15305, 5);
        }
        public static string gi()
        {
            return DecodedStrings[2927] ?? Decode(2927, 15310, 5);
        }
        public static string gj()
        {
            return DecodedStrings[2928] ?? Decode(2928, 15315, 5);
        }
        public static string gk()
        {
            return DecodedStrings[2929] ?? Decode(2929, 15320, 5);
        }
        public static string gl()
        {
            return DecodedStrings[2930] ?? Decode(2930, 15325, 5);
        }
        public static string gm()
        {
            return DecodedStrings[2931] ?? Decode(2931, 15330, 5);
        }
        public static string gn()
        {
            return DecodedStrings[2932] ?? Decode(2932, 15335, 5);
        }
        public static string go()
        {
            return DecodedStrings[2933] ?? Decode(2933, 15340, 5);
        }
        public static string gp()
        {
            return DecodedStrings[2934] ?? Decode(2934, 15345, 5);
        }
        public static string gq()
        {
            return DecodedStrings[2935] ?? Decode(2935, 15350, 5);
        }
        public static string gr()
        {
            return DecodedStrings[2936] ?? Decode(2936, 15355, 5);
        }
        public static string gs()
        {
            return DecodedStrings[2937] ?? Decode(2937, 15360, 5);
        }
        public static string gt()
        {
            return DecodedStrings[2938] ?? Decode(2938, 15365, 5);
        }
        public static string gu()
        {
            return DecodedStrings[2939] ?? Decode(2939, 15370, 5);
        }
        public static string gv()
        {
            return DecodedStrings[2940] ?? Decode(2940, 15375, 5);
        }
        public static string gw()
        {
            return DecodedStrings[2941] ?? Decode(2941, 15380, 5);
        }
        public static string gx()
        {
            return DecodedStrings[2942] ?? Decode(2942, 15385, 5);
        }
        public static string gy()
        {
            return DecodedStrings[2943] ?? Decode(2943, 15390, 5);
        }
        public static string gz()
        {
            return DecodedStrings[2944] ?? Decode(2944, 15395, 5);
        }
        /// <summary>
        /// Slot 2945 at 11695 + 5 × 741 = 15400.
        /// </summary>
        public static string hA()
        {
            return DecodedStrings[2945] ?? Decode(2945, 15400, 5);
        }
        public static string hB()
        {
            return DecodedStrings[2946] ?? Decode(2946, 15405, 5);
        }
        public static string hC()
        {
            return DecodedStrings[2947] ?? Decode(2947, 15410, 5);
        }
        public static string hD()
        {
            return DecodedStrings[2948] ?? Decode(2948, 15415, 5);
        }
        public static string hE()
        {
            return DecodedStrings[2949] ?? Decode(2949, 15420, 5);
        }
        public static string hF()
        {
            return DecodedStrings[2950] ?? Decode(2950, 15425, 5);
        }
        public static string hG()
        {
            return DecodedStrings[2951] ?? Decode(2951, 15430, 5);
        }
        public static string hH()
        {
            return DecodedStrings[2952] ?? Decode(2952, 15435, 5);
        }
        public static string hK()
        {
            return DecodedStrings[2953] ?? Decode(2953, 15440, 5);
        }
        public static string hL()
        {
            return DecodedStrings[2954] ?? Decode(2954, 15445, 5);
        }
        public static string hM()
        {
            return DecodedStrings[2955] ?? Decode(2955, 15450, 5);
        }
        public static string hN()
        {
            return DecodedStrings[2956] ?? Decode(2956, 15455, 5);
        }
        public static string hO()
        {
            return DecodedStrings[2957] ?? Decode(2957, 15460, 5);
        }
        public static string hP()
        {
            return DecodedStrings[2958] ?? Decode(2958, 15465, 5);
        }
        public static string hQ()
        {
            return DecodedStrings[2959] ?? Decode(2959, 15470, 5);
        }
        public static string hS()
        {
            return DecodedStrings[2960] ?? Decode(2960, 15475, 5);
        }
        public static string hT()
        {
            return DecodedStrings[2961] ?? Decode(2961, 15480, 5);
        }
        public static string hU()
        {
            return DecodedStrings[2962] ?? Decode(2962, 15485, 5);
        }
        public static string hV()
        {
            return DecodedStrings[2963] ?? Decode(2963, 15490, 5);
        }
        public static string hW()
        {
            return DecodedStrings[2964] ?? Decode(2964, 15495, 5);
        }
        public static string hX()
        {
            return DecodedStrings[2965] ?? Decode(2965, 15500, 5);
        }
        public static string hY()
        {
            return DecodedStrings[2966] ?? Decode(2966, 15505, 5);
        }
        public static string hZ()
        {
            return DecodedStrings[2967] ?? Decode(2967, 15510, 5);
        }
        public static string ha()
        {
            return DecodedStrings[2968] ?? Decode(2968, 15515, 5);
        }
        public static string hb()
        {
            return DecodedStrings[2969] ?? Decode(2969, 15520, 5);
        }
        public static string hc()
        {
            return DecodedStrings[2970] ?? Decode(2970, 15525, 5);
        }
        public static string hd()
        {
            return DecodedStrings[2971] ?? Decode(2971, 15530, 5);
        }
        public static string he()
        {
            return DecodedStrings[2972] ?? Decode(2972, 15535, 5);
        }
        public static string hf()
        {
            return DecodedStrings[2973] ?? Decode(2973, 15540, 5);
        }
        public static string hg()
        {
            return DecodedStrings[2974] ?? Decode(2974, 15545, 5);
        }
        public static string hl()
        {
            return DecodedStrings[2975] ?? Decode(2975, 15550, 5);
        }
        public static string hm()
        {
            return DecodedStrings[2976] ?? Decode(2976, 15555, 5);
        }
        public static string hn()
        {
            return DecodedStrings[2977] ?? Decode(2977, 15560, 5);
        }
        public static string ho()
        {
            return DecodedStrings[2978] ?? Decode(2978, 15565, 5);
        }
        public static string hp()
        {
            return DecodedStrings[2979] ?? Decode(2979, 15570, 5);
        }
        public static string hq()
        {
            return DecodedStrings[2980] ?? Decode(2980, 15575, 5);
        }
        public static string hs()
        {
            return DecodedStrings[2981] ?? Decode(2981, 15580, 5);
        }
        public static string ht()
        {
            return DecodedStrings[2982] ?? Decode(2982, 15585, 5);
        }
        public static string hu()
        {
            return DecodedStrings[2983] ?? Decode(2983, 15590, 5);
        }
        public static string hv()
        {
            return DecodedStrings[2984] ?? Decode(2984, 15595, 5);
        }
        public static string hw()
        {
            return DecodedStrings[2985] ?? Decode(2985, 15600, 5);
        }
        public static string hx()
        {
            return DecodedStrings[2986] ?? Decode(2986, 15605, 5);
        }
        public static string hy()
        {
            return DecodedStrings[2987] ?? Decode(2987, 15610, 5);
        }
        public static string hz()
        {
            return DecodedStrings[2988] ?? Decode(2988, 15615, 5);
        }
        /// <summary>
        /// Slot 2989 at 11695 + 5 × 785 = 15620.
        /// </summary>
        public static string iL()
        {
            return DecodedStrings[2989] ?? Decode(2989, 15620, 5);
        }
        public static string iM()
        {
            return DecodedStrings[2990] ?? Decode(2990, 15625, 5);
        }
        public static string io()
        {
            return DecodedStrings[2991] ?? Decode(2991, 15630, 5);
        }
        /// <summary>
        /// Slot 2992 at 11695 + 5 × 788 = 15635.
        /// </summary>
        public static string jC()
        {
            return DecodedStrings[2992] ?? Decode(2992, 15635, 5);
        }
        public static string jD()
        {
            return DecodedStrings[2993] ?? Decode(2993, 15640, 5);
        }
        public static string jE()
        {
            return DecodedStrings[2994] ?? Decode(2994, 15645, 5);
        }
        public static string jF()
        {
            return DecodedStrings[2995] ?? Decode(2995, 15650, 5);
        }
        public static string jH()
        {
            return DecodedStrings[2996] ?? Decode(2996, 15655, 5);
        }
        public static string jI()
        {
            return DecodedStrings[2997] ?? Decode(2997, 15660, 5);
        }
        public static string jJ()
        {
            return DecodedStrings[2998] ?? Decode(2998, 15665, 5);
        }
        public static string jK()
        {
            return DecodedStrings[2999] ?? Decode(2999, 15670, 5);
        }
        public static string jL()
        {
            return DecodedStrings[3000] ?? Decode(3000, 15675, 5);
        }
        public static string jM()
        {
            return DecodedStrings[3001] ?? Decode(3001, 15680, 5);
        }
        public static string jN()
        {
            return DecodedStrings[3002] ?? Decode(3002, 15685, 5);
        }
        public static string jO()
        {
            return DecodedStrings[3003] ?? Decode(3003, 15690, 5);
        }
        public static string jP()
        {
            return DecodedStrings[3004] ?? Decode(3004, 15695, 5);
        }
        public static string jQ()
        {
            return DecodedStrings[3005] ?? Decode(3005, 15700, 5);
        }
        public static string jR()
        {
            return DecodedStrings[3006] ?? Decode(3006, 15705, 5);
        }
        public static string jS()
        {
            return DecodedStrings[3007] ?? Decode(3007, 15710, 5);
        }
        public static string jT()
        {
            return DecodedStrings[3008] ?? Decode(3008, 15715, 5);
        }
        public static string jU()
        {
            return DecodedStrings[3009] ?? Decode(3009, 15720, 5);
        }
        public static string jV()
        {
            return DecodedStrings[3010] ?? Decode(3010, 15725, 5);
        }
        public static string jW()
        {
            return DecodedStrings[3011] ?? Decode(3011, 15730, 5);
        }
        public static string jX()
        {
            return DecodedStrings[3012] ?? Decode(3012, 15735, 5);
        }
        public static string jY()
        {
            return DecodedStrings[3013] ?? Decode(3013, 15740, 5);
        }
        public static string jZ()
        {
            return DecodedStrings[3014] ?? Decode(3014, 15745, 5);
        }
        public static string jb()
        {
            return DecodedStrings[3015] ?? Decode(3015, 15750, 5);
        }
        public static string jc()
        {
            return DecodedStrings[3016] ?? Decode(3016, 15755, 5);
        }
        public static string jd()
        {
            return DecodedStrings[3017] ?? Decode(3017, 15760, 5);
        }
        public static string je()
        {
            return DecodedStrings[3018] ?? Decode(3018, 15765, 5);
        }
        public static string jf()
        {
            return DecodedStrings[3019] ?? Decode(3019, 15770, 5);
        }
        public static string jh()
        {
            return DecodedStrings[3020] ?? Decode(3020, 15775, 5);
        }
        public static string ji()
        {
            return DecodedStrings[3021] ?? Decode(3021, 15780, 5);
        }
        /// <summary>
        /// Slot 3022 at 11695 + 5 × 818 = 15785.
        /// </summary>
        public static string jj()
        {
            return DecodedStrings[3022] ?? Decode(3022, 15785, 5);
        }
        public static string jk()
        {
            return DecodedStrings[3023] ?? Decode(3023, 15790, 5);
        }
        public static string jl()
        {
            return DecodedStrings[3024] ?? Decode(3024, 15795, 5);
        }
        public static string jm()
        {
            return DecodedStrings[3025] ?? Decode(3025, 15800, 5);
        }
        public static string jn()
        {
            return DecodedStrings[3026] ?? Decode(3026, 15805, 5);
        }
        public static string jo()
        {
            return DecodedStrings[3027] ?? Decode(3027, 15810, 5);
        }
        public static string jp()
        {
            return DecodedStrings[3028] ?? Decode(3028, 15815, 5);
        }
        public static string jq()
        {
            return DecodedStrings[3029] ?? Decode(3029, 15820, 5);
        }
        public static string jr()
        {
            return DecodedStrings[3030] ?? Decode(3030, 15825, 5);
        }
        public static string js()
        {
            return DecodedStrings[3031] ?? Decode(3031, 15830, 5);
        }
        public static string jt()
        {
            return DecodedStrings[3032] ?? Decode(3032, 15835, 5);
        }
        public static string ju()
        {
            return DecodedStrings[3033] ?? Decode(3033, 15840, 5);
        }
        public static string jv()
        {
            return DecodedStrings[3034] ?? Decode(3034, 15845, 5);
        }
        public static string jw()
        {
            return DecodedStrings[3035] ?? Decode(3035, 15850, 5);
        }
        public static string jx()
        {
            return DecodedStrings[3036] ?? Decode(3036, 15855, 5);
        }
        public static string jy()
        {
            return DecodedStrings[3037] ?? Decode(3037, 15860, 5);
        }
        public static string jz()
        {
            return DecodedStrings[3038] ?? Decode(3038, 15865, 5);
        }
        /// <summary>
        /// Slot 3039 at 11695 + 5 × 835 = 15870.
        /// </summary>
        public static string kA()
        {
            return DecodedStrings[3039] ?? Decode(3039, 15870, 5);
        }
        public static string kB()
        {
            return DecodedStrings[3040] ?? Decode(3040, 15875, 5);
        }
        public static string kC()
        {
            return DecodedStrings[3041] ?? Decode(3041, 15880, 5);
        }
        public static string kD()
        {
            return DecodedStrings[3042] ?? Decode(3042, 15885, 5);
        }
        public static string kE()
        {
            return DecodedStrings[3043] ?? Decode(3043, 15890, 5);
        }
        public static string kF()
        {
            return DecodedStrings[3044] ?? Decode(3044, 15895, 5);
        }
        public static string kG()
        {
            return DecodedStrings[3045] ?? Decode(3045, 15900, 5);
        }
        public static string kH()
        {
            return DecodedStrings[3046] ?? Decode(3046, 15905, 5);
        }
        public static string kI()
        {
            return DecodedStrings[3047] ?? Decode(3047, 15910, 5);
        }
        public static string kJ()
        {
            return DecodedStrings[3048] ?? Decode(3048, 15915, 5);
        }
        public static string kK()
        {
            return DecodedStrings[3049] ?? Decode(3049, 15920, 5);
        }
        public static string kL()
        {
            return DecodedStrings[3050] ?? Decode(3050, 15925, 5);
        }
        public static string kM()
        {
            return DecodedStrings[3051] ?? Decode(3051, 15930, 5);
        }
        public static string kN()
        {
            return DecodedStrings[3052] ?? Decode(3052, 15935, 5);
        }
        public static string kO()
        {
            return DecodedStrings[3053] ?? Decode(3053, 15940, 5);
        }
        public static string kP()
        {
            return DecodedStrings[3054] ?? Decode(3054, 15945, 5);
        }
        public static string kQ()
        {
            return DecodedStrings[3055] ?? Decode(3055, 15950, 5);
        }
        public static string kR()
        {
            return DecodedStrings[3056] ?? Decode(3056, 15955, 5);
        }
        public static string kS()
        {
            return DecodedStrings[3057] ?? Decode(3057, 15960, 5);
        }
        public static string kT()
        {
            return DecodedStrings[3058] ?? Decode(3058, 15965, 5);
        }
        public static string kU()
        {
            return DecodedStrings[3059] ?? Decode(3059, 15970, 5);
        }
        public static string kV()
        {
            return DecodedStrings[3060] ?? Decode(3060, 15975, 5);
        }
        public static string kW()
        {
            return DecodedStrings[3061] ?? Decode(3061, 15980, 5);
        }
        public static string kX()
        {
            return DecodedStrings[3062] ?? Decode(3062, 15985, 5);
        }
        public static string kY()
        {
            return DecodedStrings[3063] ?? Decode(3063, 15990, 5);
        }
        public static string kZ()
        {
            return DecodedStrings[3064] ?? Decode(3064, 15995, 5);
        }
        public static string ka()
        {
            return DecodedStrings[3065] ?? Decode(3065, 16000, 5);
        }
        public static string kb()
        {
            return DecodedStrings[3066] ?? Decode(3066, 16005, 5);
        }
        public static string kc()
        {
            return DecodedStrings[3067] ?? Decode(3067, 16010, 5);
        }
        public static string kd()
        {
            return DecodedStrings[3068] ?? Decode(3068, 16015, 5);
        }
        public static string ke()
        {
            return DecodedStrings[3069] ?? Decode(3069, 16020, 5);
        }
        public static string kf()
        {
            return DecodedStrings[3070] ?? Decode(3070, 16025, 5);
        }
        public static string kg()
        {
            return DecodedStrings[3071] ?? Decode(3071, 16030, 5);
        }
        public static string kh()
        {
            return DecodedStrings[3072] ?? Decode(3072, 16035, 5);
        }
        public static string ki()
        {
            return DecodedStrings[3073] ?? Decode(3073, 16040, 5);
        }
        public static string kj()
        {
            return DecodedStrings[3074] ?? Decode(3074, 16045, 5);
        }
        public static string kk()
        {
            return DecodedStrings[3075] ?? Decode(3075, 16050, 5);
        }
        public static string kl()
        {
            return DecodedStrings[3076] ?? Decode(3076, 16055, 5);
        }
        public static string km()
        {
            return DecodedStrings[3077] ?? Decode(3077, 16060, 5);
        }
        public static string kn()
        {
            return DecodedStrings[3078] ?? Decode(3078, 16065, 5);
        }
        public static string ko()
        {
            return DecodedStrings[3079] ?? Decode(3079, 16070, 5);
        }
        public static string kp()
        {
            return DecodedStrings[3080] ?? Decode(3080, 16075, 5);
        }
        public static string kq()
        {
            return DecodedStrings[3081] ?? Decode(3081, 16080, 5);
        }
        public static string kr()
        {
            return DecodedStrings[3082] ?? Decode(3082, 16085, 5);
        }
        public static string ks()
        {
            return DecodedStrings[3083] ?? Decode(3083, 16090, 5);
        }
        public static string kt()
        {
            return DecodedStrings[3084] ?? Decode(3084, 16095, 5);
        }
        public static string ku()
        {
            return DecodedStrings[3085] ?? Decode(3085, 16100, 5);
        }
        public static string kv()
        {
            return DecodedStrings[3086] ?? Decode(3086, 16105, 5);
        }
        public static string kw()
        {
            return DecodedStrings[3087] ?? Decode(3087, 16110, 5);
        }
        public static string kx()
        {
            return DecodedStrings[3088] ?? Decode(3088, 16115, 5);
        }
        public static string ky()
        {
            return DecodedStrings[3089] ?? Decode(3089, 16120, 5);
        }
        public static string kz()
        {
            return DecodedStrings[3090] ?? Decode(3090, 16125, 5);
        }
        /// <summary>
        /// Slot 3091 at 11695 + 5 × 887 = 16130.
        /// </summary>
        public static string lN()
        {
            return DecodedStrings[3091] ?? Decode(3091, 16130, 5);
        }
        public static string lO()
        {
            return DecodedStrings[3092] ?? Decode(3092, 16135, 5);
        }
        public static string lP()
        {
            return DecodedStrings[3093] ?? Decode(3093, 16140, 5);
        }
        public static string lQ()
        {
            return DecodedStrings[3094] ?? Decode(3094, 16145, 5);
        }
        public static string lR()
        {
            return DecodedStrings[3095] ?? Decode(3095, 16150, 5);
        }
        public static string lS()
        {
            return DecodedStrings[3096] ?? Decode(3096, 16155, 5);
        }
        public static string lT()
        {
            return DecodedStrings[3097] ?? Decode(3097, 16160, 5);
        }
        public static string lU()
        {
            return DecodedStrings[3098] ?? Decode(3098, 16165, 5);
        }
        public static string lV()
        {
            return DecodedStrings[3099] ?? Decode(3099, 16170, 5);
        }
        public static string lW()
        {
            return DecodedStrings[3100] ?? Decode(3100, 16175, 5);
        }
        public static string lX()
        {
            return DecodedStrings[3101] ?? Decode(3101, 16180, 5);
        }
        public static string lY()
        {
            return DecodedStrings[3102] ?? Decode(3102, 16185, 5);
        }
        public static string lZ()
        {
            return DecodedStrings[3103] ?? Decode(3103, 16190, 5);
        }
        public static string ln()
        {
            return DecodedStrings[3104] ?? Decode(3104, 16195, 5);
        }
        public static string lo()
        {
            return DecodedStrings[3105] ?? Decode(3105, 16200, 5);
        }
        public static string lp()
        {
            return DecodedStrings[3106] ?? Decode(3106, 16205, 5);
        }
        public static string lq()
        {
            return DecodedStrings[3107] ?? Decode(3107, 16210, 5);
        }
        public static string lr()
        {
            return DecodedStrings[3108] ?? Decode(3108, 16215, 5);
        }
        public static string ls()
        {
            return DecodedStrings[3109] ?? Decode(3109, 16220, 5);
        }
        public static string lt()
        {
            return DecodedStrings[3110] ?? Decode(3110, 16225, 5);
        }
        public static string lu()
        {
            return DecodedStrings[3111] ?? Decode(3111, 16230, 5);
        }
        public static string lv()
        {
            return DecodedStrings[3112] ?? Decode(3112, 16235, 5);
        }
        public static string lw()
        {
            return DecodedStrings[3113] ?? Decode(3113, 16240, 5);
        }
        public static string lx()
        {
            return DecodedStrings[3114] ?? Decode(3114, 16245, 5);
        }
        public static string ly()
        {
            return DecodedStrings[3115] ?? Decode(3115, 16250, 5);
        }
        public static string lz()
        {
            return DecodedStrings[3116] ?? Decode(3116, 16255, 5);
        }
        /// <summary>
        /// Slot 3117 at 11695 + 5 × 913 = 16260.
        /// </summary>
        public static string mA()
        {
            return DecodedStrings[3117] ?? Decode(3117, 16260, 5);
        }
        public static string mB()
        {
            return DecodedStrings[3118] ?? Decode(3118, 16265, 5);
        }
        public static string mC()
        {
            return DecodedStrings[3119] ?? Decode(3119, 16270, 5);
        }
        public static string mD()
        {
            return DecodedStrings[3120] ?? Decode(3120, 16275, 5);
        }
        public static string mE()
        {
            return DecodedStrings[3121] ?? Decode(3121, 16280, 5);
        }
        public static string mF()
        {
            return DecodedStrings[3122] ?? Decode(3122, 16285, 5);
        }
        public static string mG()
        {
            return DecodedStrings[3123] ?? Decode(3123, 16290, 5);
        }
        public static string mH()
        {
            return DecodedStrings[3124] ?? Decode(3124, 16295, 5);
        }
        public static string mI()
        {
            return DecodedStrings[3125] ?? Decode(3125, 16300, 5);
        }
        public static string mJ()
        {
            return DecodedStrings[3126] ?? Decode(3126, 16305, 5);
        }
        public static string mK()
        {
            return DecodedStrings[3127] ?? Decode(3127, 16310, 5);
        }
        public static string mL()
        {
            return DecodedStrings[3128] ?? Decode(3128, 16315, 5);
        }
        public static string mM()
        {
            return DecodedStrings[3129] ?? Decode(3129, 16320, 5);
        }
        public static string mN()
        {
            return DecodedStrings[3130] ?? Decode(3130, 16325, 5);
        }
        public static string mO()
        {
            return DecodedStrings[3131] ?? Decode(3131, 16330, 5);
        }
        public static string mP()
        {
            return DecodedStrings[3132] ?? Decode(3132, 16335, 5);
        }
        public static string mQ()
        {
            return DecodedStrings[3133] ?? Decode(3133, 16340, 5);
        }
        public static string mR()
        {
            return DecodedStrings[3134] ?? Decode(3134, 16345, 5);
        }
        public static string mS()
        {
            return DecodedStrings[3135] ?? Decode(3135, 16350, 5);
        }
        public static string mT()
        {
            return DecodedStrings[3136] ?? Decode(3136, 16355, 5);
        }
        public static string mU()
        {
            return DecodedStrings[3137] ?? Decode(3137, 16360, 5);
        }
        public static string mV()
        {
            return DecodedStrings[3138] ?? Decode(3138, 16365, 5);
        }
        public static string ma()
        {
            return DecodedStrings[3139] ?? Decode(3139, 16370, 5);
        }
        public static string mb()
        {
            return DecodedStrings[3140] ?? Decode(3140, 16375, 5);
        }
        public static string mc()
        {
            return DecodedStrings[3141] ?? Decode(3141, 16380, 5);
        }
        public static string md()
        {
            return DecodedStrings[3142] ?? Decode(3142, 16385, 5);
        }
        public static string me()
        {
            return DecodedStrings[3143] ?? Decode(3143, 16390, 5);
        }
        public static string mf()
        {
            return DecodedStrings[3144] ?? Decode(3144, 16395, 5);
        }
        public static string mg()
        {
            return DecodedStrings[3145] ?? Decode(3145, 16400, 5);
        }
        public static string mh()
        {
            return DecodedStrings[3146] ?? Decode(3146, 16405, 5);
        }
        /// <summary>
        /// Slot 3147 at 11695 + 5 × 943 = 16410.
        /// </summary>
        public static string mi()
        {
            return DecodedStrings[3147] ?? Decode(3147, 16410, 5);
        }
        public static string mj()
        {
            return DecodedStrings[3148] ?? Decode(3148, 16415, 5);
        }
        public static string mk()
        {
            return DecodedStrings[3149] ?? Decode(3149, 16420, 5);
        }
        public static string ml()
        {
            return DecodedStrings[3150] ?? Decode(3150, 16425, 5);
        }
        public static string mm()
        {
            return DecodedStrings[3151] ?? Decode(3151, 16430, 5);
        }
        public static string mn()
        {
            return DecodedStrings[3152] ?? Decode(3152, 16435, 5);
        }
        public static string mo()
        {
            return DecodedStrings[3153] ?? Decode(3153, 16440, 5);
        }
        public static string mp()
        {
            return DecodedStrings[3154] ?? Decode(3154, 16445, 5);
        }
        public static string mq()
        {
            return DecodedStrings[3155] ?? Decode(3155, 16450, 5);
        }
        public static string mr()
        {
            return DecodedStrings[3156] ?? Decode(3156, 16455, 5);
        }
        public static string ms()
        {
            return DecodedStrings[3157] ?? Decode(3157, 16460, 5);
        }
        public static string mt()
        {
            return DecodedStrings[3158] ?? Decode(3158, 16465, 5);
        }
        public static string mu()
        {
            return DecodedStrings[3159] ?? Decode(3159, 16470, 5);
        }
        /// <summary>
        /// Slot 3160 at 11695 + 5 × 956 = 16475.
        /// </summary>
        public static string nA()
        {
            return DecodedStrings[3160] ?? Decode(3160, 16475, 5);
        }
        public static string nB()
        {
            return DecodedStrings[3161] ?? Decode(3161, 16480, 5);
        }
        public static string nC()
        {
            return DecodedStrings[3162] ?? Decode(3162, 16485, 5);
        }
        public static string nD()
        {
            return DecodedStrings[3163] ?? Decode(3163, 16490, 5);
        }
        public static string nE()
        {
            return DecodedStrings[3164] ?? Decode(3164, 16495, 5);
        }
        public static string nF()
        {
            return DecodedStrings[3165] ?? Decode(3165, 16500, 5);
        }
        public static string nG()
        {
            return DecodedStrings[3166] ?? Decode(3166, 16505, 5);
        }
        public static string nH()
        {
            return DecodedStrings[3167] ?? Decode(3167, 16510, 5);
        }
        public static string nI()
        {
            return DecodedStrings[3168] ?? Decode(3168, 16515, 5);
        }
        public static string nJ()
        {
            return DecodedStrings[3169] ?? Decode(3169, 16520, 5);
        }
        public static string nK()
        {
            return DecodedStrings[3170] ?? Decode(3170, 16525, 5);
        }
        public static string nL()
        {
            return DecodedStrings[3171] ?? Decode(3171, 16530, 5);
        }
        public static string nM()
        {
            return DecodedStrings[3172] ?? Decode(3172, 16535, 5);
        }
        public static string nN()
        {
            return DecodedStrings[3173] ?? Decode(3173, 16540, 5);
        }
        public static string nO()
        {
            return DecodedStrings[3174] ?? Decode(3174, 16545, 5);
        }
        public static string nP()
        {
            return DecodedStrings[3175] ?? Decode(3175, 16550, 5);
        }
        public static string nQ()
        {
            return DecodedStrings[3176] ?? Decode(3176, 16555, 5);
        }
        public static string nR()
        {
            return DecodedStrings[3177] ?? Decode(3177, 16560, 5);
        }
        public static string nS()
        {
            return DecodedStrings[3178] ?? Decode(3178, 16565, 5);
        }
        public static string nT()
        {
            return DecodedStrings[3179] ?? Decode(3179, 16570, 5);
        }
        public static string nU()
        {
            return DecodedStrings[3180] ?? Decode(3180, 16575, 5);
        }
        public static string nV()
        {
            return DecodedStrings[3181] ?? Decode(3181, 16580, 5);
        }
        public static string nW()
        {
            return DecodedStrings[3182] ?? Decode(3182, 16585, 5);
        }
        public static string nX()
        {
            return DecodedStrings[3183] ?? Decode(3183, 16590, 5);
        }
        public static string nY()
        {
            return DecodedStrings[3184] ?? Decode(3184, 16595, 5);
        }
        public static string nZ()
        {
            return DecodedStrings[3185] ?? Decode(3185, 16600, 5);
        }
        public static string na()
        {
            return DecodedStrings[3186] ?? Decode(3186, 16605, 5);
        }
        public static string nb()
        {
            return DecodedStrings[3187] ?? Decode(3187, 16610, 5);
        }
        public static string nc()
        {
            return DecodedStrings[3188] ?? Decode(3188, 16615, 5);
        }
        public static string nd()
        {
            return DecodedStrings[3189] ?? Decode(3189, 16620, 5);
        }
        public static string ne()
        {
            return DecodedStrings[3190] ?? Decode(3190, 16625, 5);
        }
        public static string nf()
        {
            return DecodedStrings[3191] ?? Decode(3191, 16630, 5);
        }
        public static string ng()
        {
            return DecodedStrings[3192] ?? Decode(3192, 16635, 5);
        }
        public static string nh()
        {
            return DecodedStrings[3193] ?? Decode(3193, 16640, 5);
        }
        public static string ni()
        {
            return DecodedStrings[3194] ?? Decode(3194, 16645, 5);
        }
        public static string nj()
        {
            return DecodedStrings[3195] ?? Decode(3195, 16650, 5);
        }
        public static string nk()
        {
            return DecodedStrings[3196] ?? Decode(3196, 16655, 5);
        }
        public static string nl()
        {
            return DecodedStrings[3197] ?? Decode(3197, 16660, 5);
        }
        public static string nm()
        {
            return DecodedStrings[3198] ?? Decode(3198, 16665, 5);
        }
        public static string nn()
        {
            return DecodedStrings[3199] ?? Decode(3199, 16670, 5);
        }
        public static string no()
        {
            return DecodedStrings[3200] ?? Decode(3200, 16675, 5);
        }
        public static string np()
        {
            return DecodedStrings[3201] ?? Decode(3201, 16680, 5);
        }
        public static string nq()
        {
            return DecodedStrings[3202] ?? Decode(3202, 16685, 5);
        }
        public static string nr()
        {
            return DecodedStrings[3203] ?? Decode(3203, 16690, 5);
        }
        public static string ns()
        {
            return DecodedStrings[3204] ?? Decode(3204, 16695, 5);
        }
        public static string nt()
        {
            return DecodedStrings[3205] ?? Decode(3205, 16700, 5);
        }
        public static string nu()
        {
            return DecodedStrings[3206] ?? Decode(3206, 16705, 5);
        }
        public static string nv()
        {
            return DecodedStrings[3207] ?? Decode(3207, 16710, 5);
        }
        public static string nw()
        {
            return DecodedStrings[3208] ?? Decode(3208, 16715, 5);
        }
        public static string nx()
        {
            return DecodedStrings[3209] ?? Decode(3209, 16720, 5);
        }
        public static string ny()
        {
            return DecodedStrings[3210] ?? Decode(3210, 16725, 5);
        }
        public static string nz()
        {
            return DecodedStrings[3211] ?? Decode(3211, 16730, 5);
        }
        /// <summary>
        /// Slot 3212 at 11695 + 5 × 1008 = 16735.
        /// </summary>
        public static string oA()
        {
            return DecodedStrings[3212] ?? Decode(3212, 16735, 5);
        }
        public static string oB()
        {
            return DecodedStrings[3213] ?? Decode(3213, 16740, 5);
        }
        public static string oY()
        {
            return DecodedStrings[3214] ?? Decode(3214, 16745, 5);
        }
        public static string ow()
        {
            return DecodedStrings[3215] ?? Decode(3215, 16750, 5);
        }
        public static string pF()
        {
            return DecodedStrings[3216] ?? Decode(3216, 16755, 5);
        }
        public static string pY()
        {
            return DecodedStrings[3217] ?? Decode(3217, 16760, 5);
        }
        public static string pq()
        {
            return DecodedStrings[3218] ?? Decode(3218, 16765, 5);
        }
        /// <summary>
        /// Slot 3219 at 11695 + 5 × 1015 = 16770.
        /// </summary>
        public static string qA()
        {
            return DecodedStrings[3219] ?? Decode(3219, 16770, 5);
        }
        public static string qB()
        {
            return DecodedStrings[3220] ?? Decode(3220, 16775, 5);
        }
        public static string qC()
        {
            return DecodedStrings[3221] ?? Decode(3221, 16780, 5);
        }
        public static string qD()
        {
            return DecodedStrings[3222] ?? Decode(3222, 16785, 5);
        }
        public static string qE()
        {
            return DecodedStrings[3223] ?? Decode(3223, 16790, 5);
        }
        public static string qF()
        {
            return DecodedStrings[3224] ?? Decode(3224, 16795, 5);
        }
        public static string qG()
        {
            return DecodedStrings[3225] ?? Decode(3225, 16800, 5);
        }
        public static string qH()
        {
            return DecodedStrings[3226] ?? Decode(3226, 16805, 5);
        }
        public static string qI()
        {
            return DecodedStrings[3227] ?? Decode(3227, 16810, 5);
        }
        public static string qJ()
        {
            return DecodedStrings[3228] ?? Decode(3228, 16815, 5);
        }
        public static string qK()
        {
            return DecodedStrings[3229] ?? Decode(3229, 16820, 5);
        }
        public static string qL()
        {
            return DecodedStrings[3230] ?? Decode(3230, 16825, 5);
        }
        public static string qM()
        {
            return DecodedStrings[3231] ?? Decode(3231, 16830, 5);
        }
        public static string qN()
        {
            return DecodedStrings[3232] ?? Decode(3232, 16835, 5);
        }
        public static string qO()
        {
            return DecodedStrings[3233] ?? Decode(3233, 16840, 5);
        }
        public static string qP()
        {
            return DecodedStrings[3234] ?? Decode(3234, 16845, 5);
        }
        public static string qQ()
        {
            return DecodedStrings[3235] ?? Decode(3235, 16850, 5);
        }
        public static string qR()
        {
            return DecodedStrings[3236] ?? Decode(3236, 16855, 5);
        }
        public static string qS()
        {
            return DecodedStrings[3237] ?? Decode(3237, 16860, 5);
        }
        public static string qT()
        {
            return DecodedStrings[3238] ?? Decode(3238, 16865, 5);
        }
        public static string qU()
        {
            return DecodedStrings[3239] ?? Decode(3239, 16870, 5);
        }
        public static string qV()
        {
            return DecodedStrings[3240] ?? Decode(3240, 16875, 5);
        }
        public static string qW()
        {
            return DecodedStrings[3241] ?? Decode(3241, 16880, 5);
        }
        public static string qX()
        {
            return DecodedStrings[3242] ?? Decode(3242, 16885, 5);
        }
        public static string qY()
        {
            return DecodedStrings[3243] ?? Decode(3243, 16890, 5);
        }
        public static string qZ()
        {
            return DecodedStrings[3244] ?? Decode(3244, 16895, 5);
        }
        public static string qa()
        {
            return DecodedStrings[3245] ?? Decode(3245, 16900, 5);
        }
        public static string qb()
        {
            return DecodedStrings[3246] ?? Decode(3246, 16905, 5);
        }
        public static string qc()
        {
            return DecodedStrings[3247] ?? Decode(3247, 16910, 5);
        }
        public static string qd()
        {
            return DecodedStrings[3248] ?? Decode(3248, 16915, 5);
        }
        public static string qe()
        {
            return DecodedStrings[3249] ?? Decode(3249, 16920, 5);
        }
        public static string qf()
        {
            return DecodedStrings[3250] ?? Decode(3250, 16925, 5);
        }
        public static string qg()
        {
            return DecodedStrings[3251] ?? Decode(3251, 16930, 5);
        }
        public static string qh()
        {
            return DecodedStrings[3252] ?? Decode(3252, 16935, 5);
        }
        public static string qi()
        {
            return DecodedStrings[3253] ?? Decode(3253, 16940, 5);
        }
        public static string qj()
        {
            return DecodedStrings[3254] ?? Decode(3254, 16945, 5);
        }
        public static string qk()
        {
            return DecodedStrings[3255] ?? Decode(3255, 16950, 5);
        }
        public static string ql()
        {
            return DecodedStrings[3256] ?? Decode(3256, 16955, 5);
        }
        public static string qm()
        {
            return DecodedStrings[3257] ?? Decode(3257, 16960, 5);
        }
        public static string qn()
        {
            return DecodedStrings[3258] ?? Decode(3258, 16965, 5);
        }
        public static string qo()
        {
            return DecodedStrings[3259] ?? Decode(3259, 16970, 5);
        }
        public static string qp()
        {
            return DecodedStrings[3260] ?? Decode(3260, 16975, 5);
        }
        public static string qq()
        {
            return DecodedStrings[3261] ?? Decode(3261, 16980, 5);
        }
        public static string qr()
        {
            return DecodedStrings[3262] ?? Decode(3262, 16985, 5);
        }
        public static string qs()
        {
            return DecodedStrings[3263] ?? Decode(3263, 16990, 5);
        }
        public static string qt()
        {
            return DecodedStrings[3264] ?? Decode(3264, 16995, 5);
        }
        public static string qu()
        {
            return DecodedStrings[3265] ?? Decode(3265, 17000, 5);
        }
        public static string qv()
        {
            return DecodedStrings[3266] ?? Decode(3266, 17005, 5);
        }
        public static string qw()
        {
            return DecodedStrings[3267] ?? Decode(3267, 17010, 5);
        }
        public static string qx()
        {
            return DecodedStrings[3268] ?? Decode(3268, 17015, 5);
        }
        public static string qy()
        {
            return DecodedStrings[3269] ?? Decode(3269, 17020, 5);
        }
        public static string qz()
        {
            return DecodedStrings[3270] ?? Decode(3270, 17025, 5);
        }
        /// <summary>
        /// Slot 3271 at 11695 + 5 × 1067 = 17030.
        /// </summary>
        public static string rA()
        {
            return DecodedStrings[3271] ?? Decode(3271, 17030, 5);
        }
        /// <summary>
        /// Slot 3272 at 17035, which confirms the step of five per accessor.
        /// </summary>
        public static string rB()
        {
            return DecodedStrings[3272] ?? Decode(3272, 17035, 5);
        }
        public static string rC()
        {
            return DecodedStrings[3273] ?? Decode(3273, 17040, 5);
        }
        public static string rD()
        {
            return DecodedStrings[3274] ?? Decode(3274, 17045, 5);
        }
        public static string rE()
        {
            return DecodedStrings[3275] ?? Decode(3275, 17050, 5);
        }
        public static string rF()
        {
            return DecodedStrings[3276] ?? Decode(3276, 17055, 5);
        }
        public static string rG()
        {
            return DecodedStrings[3277] ?? Decode(3277, 17060, 5);
        }
        public static string rH()
        {
            return DecodedStrings[3278] ?? Decode(3278, 17065, 5);
        }
        public static string rI()
        {
            return DecodedStrings[3279] ?? Decode(3279, 17070, 5);
        }
        public static string rJ()
        {
            return DecodedStrings[3280] ?? Decode(3280, 17075, 5);
        }
        public static string rK()
        {
            return DecodedStrings[3281] ?? Decode(3281, 17080, 5);
        }
        public static string rL()
        {
            return DecodedStrings[3282] ?? Decode(3282, 17085, 5);
        }
        public static string rM()
        {
            return DecodedStrings[3283] ?? Decode(3283, 17090, 5);
        }
        public static string rN()
        {
            return DecodedStrings[3284] ?? Decode(3284, 17095, 5);
        }
        public static string rO()
        {
            return DecodedStrings[3285] ?? Decode(3285, 17100, 5);
        }
        public static string rP()
        {
            return DecodedStrings[3286] ?? Decode(3286, 17105, 5);
        }
        public static string rQ()
        {
            return DecodedStrings[3287] ?? Decode(3287, 17110, 5);
        }
        public static string rR()
        {
            return DecodedStrings[3288] ?? Decode(3288, 17115, 5);
        }
        public static string rS()
        {
            return DecodedStrings[3289] ?? Decode(3289, 17120, 5);
        }
        public static string rT()
        {
            return DecodedStrings[3290] ?? Decode(3290, 17125, 5);
        }
        public static string rU()
        {
            return DecodedStrings[3291] ?? Decode(3291, 17130, 5);
        }
        public static string rV()
        {
            return DecodedStrings[3292] ?? Decode(3292, 17135, 5);
        }
        public static string rW()
        {
            return DecodedStrings[3293] ?? Decode(3293, 17140, 5);
        }
        public static string rX()
        {
            return DecodedStrings[3294] ?? Decode(3294, 17145, 5);
        }
        public static string rY()
        {
            return DecodedStrings[3295] ?? Decode(3295, 17150, 5);
        }
        public static string rZ()
        {
            return DecodedStrings[3296] ?? Decode(3296, 17155, 5);
        }
        public static string ra()
        {
            return DecodedStrings[3297] ?? Decode(3297, 17160, 5);
        }
        public static string rb()
        {
            return DecodedStrings[3298] ?? Decode(3298, 17165, 5);
        }
        public static string rc()
        {
            return DecodedStrings[3299] ?? Decode(3299, 17170, 5);
        }
        public static string rd()
        {
            return DecodedStrings[3300] ?? Decode(3300, 17175, 5);
        }
        public static string re()
        {
            return DecodedStrings[3301] ?? Decode(3301, 17180, 5);
        }
        public static string rf()
        {
            return DecodedStrings[3302] ?? Decode(3302, 17185, 5);
        }
        public static string rg()
        {
            return DecodedStrings[3303] ?? Decode(3303, 17190, 5);
        }
        public static string rh()
        {
            return DecodedStrings[3304] ?? Decode(3304, 17195, 5);
        }
        public static string ri()
        {
            return DecodedStrings[3305] ?? Decode(3305, 17200, 5);
        }
        public static string rj()
        {
            return DecodedStrings[3306] ?? Decode(3306, 17205, 5);
        }
        public static string rk()
        {
            return DecodedStrings[3307] ?? Decode(3307, 17210, 5);
        }
        public static string rl()
        {
            return DecodedStrings[3308] ?? Decode(3308, 17215, 5);
        }
        public static string rm()
        {
            return DecodedStrings[3309] ?? Decode(3309, 17220, 5);
        }
        public static string rn()
        {
            return DecodedStrings[3310] ?? Decode(3310, 17225, 5);
        }
        public static string ro()
        {
            return DecodedStrings[3311] ?? Decode(3311, 17230, 5);
        }
        public static string rp()
        {
            return DecodedStrings[3312] ?? Decode(3312, 17235, 5);
        }
        public static string rq()
        {
            return DecodedStrings[3313] ?? Decode(3313, 17240, 5);
        }
        public static string rr()
        {
            return DecodedStrings[3314] ?? Decode(3314, 17245, 5);
        }
        public static string rs()
        {
            return DecodedStrings[3315] ?? Decode(3315, 17250, 5);
        }
        public static string rt()
        {
            return DecodedStrings[3316] ?? Decode(3316, 17255, 5);
        }
        public static string ru()
        {
            return DecodedStrings[3317] ?? Decode(3317, 17260, 5);
        }
        public static string rv()
        {
            return DecodedStrings[3318] ?? Decode(3318, 17265, 5);
        }
        public static string rw()
        {
            return DecodedStrings[3319] ?? Decode(3319, 17270, 5);
        }
        public static string rx()
        {
            return DecodedStrings[3320] ?? Decode(3320, 17275, 5);
        }
        public static string ry()
        {
            return DecodedStrings[3321] ?? Decode(3321, 17280, 5);
        }
        public static string rz()
        {
            return DecodedStrings[3322] ?? Decode(3322, 17285, 5);
        }
        /// <summary>
        /// Slot 3323 at 11695 + 5 × 1119 = 17290.
        /// </summary>
        public static string sA()
        {
            return DecodedStrings[3323] ?? Decode(3323, 17290, 5);
        }
        public static string sL()
        {
            return DecodedStrings[3324] ?? Decode(3324, 17295, 5);
        }
        public static string sM()
        {
            return DecodedStrings[3325] ?? Decode(3325, 17300, 5);
        }
        public static string sN()
        {
            return DecodedStrings[3326] ?? Decode(3326, 17305, 5);
        }
        public static string sO()
        {
            return DecodedStrings[3327] ?? Decode(3327, 17310, 5);
        }
        public static string sP()
        {
            return DecodedStrings[3328] ?? Decode(3328, 17315, 5);
        }
        public static string sQ()
        {
            return DecodedStrings[3329] ?? Decode(3329, 17320, 5);
        }
        public static string sX()
        {
            return DecodedStrings[3330] ?? Decode(3330, 17325, 5);
        }
        public static string sY()
        {
            return DecodedStrings[3331] ?? Decode(3331, 17330, 5);
        }
        public static string sZ()
        {
            return DecodedStrings[3332] ?? Decode(3332, 17335, 5);
        }
        public static string sl()
        {
            return DecodedStrings[3333] ?? Decode(3333, 17340, 5);
        }
        public static string sm()
        {
            return DecodedStrings[3334] ?? Decode(3334, 17345, 5);
        }
        public static string sn()
        {
            return DecodedStrings[3335] ?? Decode(3335, 17350, 5);
        }
        public static string so()
        {
            return DecodedStrings[3336] ?? Decode(3336, 17355, 5);
        }
        public static string sp()
        {
            return DecodedStrings[3337] ?? Decode(3337, 17360, 5);
        }
        public static string sx()
        {
            return DecodedStrings[3338] ?? Decode(3338, 17365, 5);
        }
        public static string sy()
        {
            return DecodedStrings[3339] ?? Decode(3339, 17370, 5);
        }
        public static string sz()
        {
            return DecodedStrings[3340] ?? Decode(3340, 17375, 5);
        }
        /// <summary>
        /// Slot 3341 at 11695 + 5 × 1137 = 17380.
        /// </summary>
        public static string tC()
        {
            return DecodedStrings[3341] ?? Decode(3341, 17380, 5);
        }
        public static string tD()
        {
            return DecodedStrings[3342] ?? Decode(3342, 17385, 5);
        }
        public static string tE()
        {
            return DecodedStrings[3343] ?? Decode(3343, 17390, 5);
        }
        public static string tF()
        {
            return DecodedStrings[3344] ?? Decode(3344, 17395, 5);
        }
        public static string tG()
        {
            return DecodedStrings[3345] ?? Decode(3345, 17400, 5);
        }
        public static string tH()
        {
            return DecodedStrings[3346] ?? Decode(3346, 17405, 5);
        }
        public static string tI()
        {
            return DecodedStrings[3347] ?? Decode(3347, 17410, 5);
        }
        public static string tW()
        {
            return DecodedStrings[3348] ?? Decode(3348, 17415, 5);
        }
        public static string tX()
        {
            return DecodedStrings[3349] ?? Decode(3349, 17420, 5);
        }
        public static string tY()
        {
            return DecodedStrings[3350] ?? Decode(3350, 17425, 5);
        }
        public static string tZ()
        {
            return DecodedStrings[3351] ?? Decode(3351, 17430, 5);
        }
        public static string tb()
        {
            return DecodedStrings[3352] ?? Decode(3352, 17435, 5);
        }
        public static string tc()
        {
            return DecodedStrings[3353] ?? Decode(3353, 17440, 5);
        }
        public static string td()
        {
            return DecodedStrings[3354] ?? Decode(3354, 17445, 5);
        }
        public static string te()
        {
            return DecodedStrings[3355] ?? Decode(3355, 17450, 5);
        }
        public static string tf()
        {
            return DecodedStrings[3356] ?? Decode(3356, 17455, 5);
        }
        public static string tg()
        {
            return DecodedStrings[3357] ?? Decode(3357, 17460, 5);
        }
        public static string th()
        {
            return DecodedStrings[3358] ?? Decode(3358, 17465, 5);
        }
        public static string tw()
        {
            return DecodedStrings[3359] ?? Decode(3359, 17470, 5);
        }
        public static string tx()
        {
            return DecodedStrings[3360] ?? Decode(3360, 17475, 5);
        }
        public static string ty()
        {
            return DecodedStrings[3361] ?? Decode(3361, 17480, 5);
        }
        public static string tz()
        {
            return DecodedStrings[3362] ?? Decode(3362, 17485, 5);
        }
        /// <summary>
        /// Slot 3363 at 11695 + 5 × 1159 = 17490.
        /// </summary>
        public static string uC()
        {
            return DecodedStrings[3363] ?? Decode(3363, 17490, 5);
        }
        public static string uD()
        {
            return DecodedStrings[3364] ?? Decode(3364, 17495, 5);
        }
        public static string uE()
        {
            return DecodedStrings[3365] ?? Decode(3365, 17500, 5);
        }
        public static string uF()
        {
            return DecodedStrings[3366] ?? Decode(3366, 17505, 5);
        }
        public static string uH()
        {
            return DecodedStrings[3367] ?? Decode(3367, 17510, 5);
        }
        public static string uJ()
        {
            return DecodedStrings[3368] ?? Decode(3368, 17515, 5);
        }
        public static string uM()
        {
            return DecodedStrings[3369] ?? Decode(3369, 17520, 5);
        }
        public static string uN()
        {
            return DecodedStrings[3370] ?? Decode(3370, 17525, 5);
        }
        public static string uO()
        {
            return DecodedStrings[3371] ?? Decode(3371, 17530, 5);
        }
        public static string uP()
        {
            return DecodedStrings[3372] ?? Decode(3372, 17535, 5);
        }
        public static string uQ()
        {
            return DecodedStrings[3373] ?? Decode(3373, 17540, 5);
        }
        public static string uR()
        {
            return DecodedStrings[3374] ?? Decode(3374, 17545, 5);
        }
        public static string uS()
        {
            return DecodedStrings[3375] ?? Decode(3375, 17550, 5);
        }
        public static string ub()
        {
            return DecodedStrings[3376] ?? Decode(3376, 17555, 5);
        }
        public static string uc()
        {
            return DecodedStrings[3377] ?? Decode(3377, 17560, 5);
        }
        public static string ud()
        {
            return DecodedStrings[3378] ?? Decode(3378, 17565, 5);
        }
        public static string ue()
        {
            return DecodedStrings[3379] ?? Decode(3379, 17570, 5);
        }
        public static string ug()
        {
            return DecodedStrings[3380] ?? Decode(3380, 17575, 5);
        }
        public static string um()
        {
            return DecodedStrings[3381] ?? Decode(3381, 17580, 5);
        }
        public static string un()
        {
            return DecodedStrings[3382] ?? Decode(3382, 17585, 5);
        }
        public static string uo()
        {
            return DecodedStrings[3383] ?? Decode(3383, 17590, 5);
        }
        public static string up()
        {
            return DecodedStrings[3384] ?? Decode(3384, 17595, 5);
        }
        public static string uq()
        {
            return DecodedStrings[3385] ?? Decode(3385, 17600, 5);
        }
        /// <summary>
        /// The last accessor reads index 3386, the final entry of the 3387-long cache, at 11695 + 5
        /// × 1182 = 17605. Its bytes end at 17609, the highest position any accessor reads, so
        /// EncodedBytes must hold at least 17610 bytes for this call to decode.
        /// </summary>
        public static string ur()
        {
            return DecodedStrings[3386] ?? Decode(3386, 17605, 5);
        }
    }
}
