using System.Runtime.InteropServices;
using System.Text;
namespace Localization
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Holds every text back to back as UTF-8 bytes, with no separators or length prefixes.
        /// Each accessor knows its own start and byte count, so inserting, removing or resizing a
        /// text shifts the start of every later text. Every later offset must then be recomputed.
        /// The last slice is 10020 + 5 = 10025, so this array must be at least 10025 bytes long. It
        /// must be assigned before any accessor runs, because Decode reads it without a null check.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One slot per accessor, indexed by the accessor's number, and null until that text is
        /// first decoded. The highest index used is 373, so the array needs at least 374 slots, or
        /// the accessor throws IndexOutOfRangeException. Like EncodedBytes, it must be assigned
        /// before the first accessor call. A null slot is the only signal that a text has not been
        /// decoded yet, so this array must not be pre-filled with placeholder strings.
        /// </summary>
        internal static string[] DecodedStrings;
        /// <summary>
        /// Decodes one slice and stores the result in slot `index`, so the next call for the same
        /// text skips decoding. `offset` and `length` count bytes, not characters. For example, the
        /// slice at 78 with length 105 can yield fewer than 105 chars if it holds multi-byte
        /// characters. The caller passes `index`, so a copied accessor with a wrong index would
        /// overwrite another text's slot.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // Encoding.UTF8 does not throw on malformed input; it replaces invalid byte sequences
            // with U+FFFD. A wrong offset or length that splits a multi-byte character therefore
            // yields a visibly damaged string instead of an exception. An offset plus length past
            // the end of EncodedBytes, or a negative value, throws ArgumentOutOfRangeException. In
            // that case nothing is stored, so the next call tries again.
            string value = Encoding.UTF8.GetString(EncodedBytes, offset, length);
            // The store happens before the return, so the first caller and every later caller get
            // the same string instance. There is no lock. Two threads that both see null will each
            // decode and write an equal string, and the later write replaces the earlier one in
            // the slot.
            DecodedStrings[index] = value;
            return value;
        }
        /// <summary>
        /// Every accessor follows the same pattern. It returns the stored text when its slot is
        /// non-null and otherwise decodes its slice once. The first slice starts at byte 0 and is 7
        /// bytes long. Each later slice starts where the previous one ends, so its offset equals
        /// the previous offset plus the previous length.
        /// </summary>
        public static string CachedString0()
        {
            return DecodedStrings[0] ?? Decode(0, 0, 7);
        }
        public static string CachedString1()
        {
            // Starts at 0 + 7 = 7 and ends at 7 + 11 = 18, which is where the next slice begins.
            return DecodedStrings[1] ?? Decode(1, 7, 11);
        }
        public static string CachedString2()
        {
            return DecodedStrings[2] ?? Decode(2, 18, 4);
        }
        public static string CachedString3()
        {
            // A zero-length slice. Decoding it gives an empty string, which is non-null, so this
            // slot counts as filled after the first call just like any other. Its offset, 22, is
            // also the start of the next slice, because it consumes no bytes.
            return DecodedStrings[3] ?? Decode(3, 22, 0);
        }
        public static string CachedString4()
        {
            // Shares offset 22 with the zero-length text before it, which is the only place where
            // two accessors start at the same byte.
            return DecodedStrings[4] ?? Decode(4, 22, 4);
        }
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
        public static string CachedString8()
        {
            return DecodedStrings[8] ?? Decode(8, 32, 7);
        }
        public static string CachedString9()
        {
            return DecodedStrings[9] ?? Decode(9, 39, 5);
        }
        public static string CachedString10()
        {
            return DecodedStrings[10] ?? Decode(10, 44, 7);
        }
        public static string CachedString11()
        {
            return DecodedStrings[11] ?? Decode(11, 51, 5);
        }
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
        public static string CachedString15()
        {
            return DecodedStrings[15] ?? Decode(15, 62, 3);
        }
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
        public static string CachedString22()
        {
            // A single-byte slice. For the result to be one character, that byte must be in the
            // ASCII range, because any lead byte of a longer UTF-8 sequence decodes to U+FFFD
            // here.
            return DecodedStrings[22] ?? Decode(22, 77, 1);
        }
        public static string CachedString23()
        {
            // The first of a run of long texts, from 105 to 224 bytes each, spanning bytes 78 to
            // 4709. The slot fills on first use, so these larger strings stay in memory for the
            // rest of the process once requested.
            return DecodedStrings[23] ?? Decode(23, 78, 105);
        }
        public static string CachedString24()
        {
            return DecodedStrings[24] ?? Decode(24, 183, 96);
        }
        public static string CachedString25()
        {
            return DecodedStrings[25] ?? Decode(25, 279, 102);
        }
        public static string CachedString26()
        {
            return DecodedStrings[26] ?? Decode(26, 381, 93);
        }
        public static string CachedString27()
        {
            return DecodedStrings[27] ?? Decode(27, 474, 211);
        }
        public static string CachedString28()
        {
            // The largest slice in the table, 224 bytes starting at 685. It ends at 909, the start
            // of the next text.
            return DecodedStrings[28] ?? Decode(28, 685, 224);
        }
        public static string CachedString29()
        {
            return DecodedStrings[29] ?? Decode(29, 909, 110);
        }
        public static string CachedString30()
        {
            return DecodedStrings[30] ?? Decode(30, 1019, 111);
        }
        public static string CachedString31()
        {
            return DecodedStrings[31] ?? Decode(31, 1130, 98);
        }
        public static string CachedString32()
        {
            return DecodedStrings[32] ?? Decode(32, 1228, 96);
        }
        public static string CachedString33()
        {
            return DecodedStrings[33] ?? Decode(33, 1324, 118);
        }
        public static string CachedString34()
        {
            return DecodedStrings[34] ?? Decode(34, 1442, 139);
        }
        public static string CachedString35()
        {
            return DecodedStrings[35] ?? Decode(35, 1581, 138);
        }
        public static string CachedString36()
        {
            return DecodedStrings[36] ?? Decode(36, 1719, 103);
        }
        public static string CachedString37()
        {
            return DecodedStrings[37] ?? Decode(37, 1822, 104);
        }
        public static string CachedString38()
        {
            return DecodedStrings[38] ?? Decode(38, 1926, 92);
        }
        public static string CachedString39()
        {
            return DecodedStrings[39] ?? Decode(39, 2018, 98);
        }
        public static string CachedString40()
        {
            return DecodedStrings[40] ?? Decode(40, 2116, 102);
        }
        public static string CachedString41()
        {
            return DecodedStrings[41] ?? Decode(41, 2218, 109);
        }
        public static string CachedString42()
        {
            return DecodedStrings[42] ?? Decode(42, 2327, 131);
        }
        public static string CachedString43()
        {
            return DecodedStrings[43] ?? Decode(43, 2458, 100);
        }
        public static string CachedString44()
        {
            return DecodedStrings[44] ?? Decode(44, 2558, 113);
        }
        public static string CachedString45()
        {
            return DecodedStrings[45] ?? Decode(45, 2671, 110);
        }
        public static string CachedString46()
        {
            return DecodedStrings[46] ?? Decode(46, 2781, 137);
        }
        public static string CachedString47()
        {
            return DecodedStrings[47] ?? Decode(47, 2918, 152);
        }
        public static string CachedString48()
        {
            return DecodedStrings[48] ?? Decode(48, 3070, 101);
        }
        public static string CachedString49()
        {
            return DecodedStrings[49] ?? Decode(49, 3171, 93);
        }
        public static string CachedString50()
        {
            return DecodedStrings[50] ?? Decode(50, 3264, 115);
        }
        public static string CachedString51()
        {
            return DecodedStrings[51] ?? Decode(51, 3379, 95);
        }
        public static string CachedString52()
        {
            return DecodedStrings[52] ?? Decode(52, 3474, 97);
        }
        public static string CachedString53()
        {
            return DecodedStrings[53] ?? Decode(53, 3571, 111);
        }
        public static string CachedString54()
        {
            return DecodedStrings[54] ?? Decode(54, 3682, 130);
        }
        public static string CachedString55()
        {
            return DecodedStrings[55] ?? Decode(55, 3812, 104);
        }
        public static string CachedString56()
        {
            return DecodedStrings[56] ?? Decode(56, 3916, 115);
        }
        public static string CachedString57()
        {
            return DecodedStrings[57] ?? Decode(57, 4031, 122);
        }
        public static string CachedString58()
        {
            return DecodedStrings[58] ?? Decode(58, 4153, 109);
        }
        public static string CachedString59()
        {
            return DecodedStrings[59] ?? Decode(59, 4262, 81);
        }
        public static string CachedString60()
        {
            return DecodedStrings[60] ?? Decode(60, 4343, 128);
        }
        public static string CachedString61()
        {
            return DecodedStrings[61] ?? Decode(61, 4471, 113);
        }
        public static string CachedString62()
        {
            return DecodedStrings[62] ?? Decode(62, 4584, 125);
        }
        public static string CachedString63()
        {
            // The long run ends here. From this point the slices return to short lengths, starting
            // at 4709 + 12 = 4721.
            return DecodedStrings[63] ?? Decode(63, 4709, 12);
        }
        public static string CachedString64()
        {
            return DecodedStrings[64] ?? Decode(64, 4721, 8);
        }
        public static string CachedString65()
        {
            return DecodedStrings[65] ?? Decode(65, 4729, 11);
        }
        public static string CachedString66()
        {
            return DecodedStrings[66] ?? Decode(66, 4740, 10);
        }
        public static string CachedString67()
        {
            return DecodedStrings[67] ?? Decode(67, 4750, 9);
        }
        public static string CachedString68()
        {
            return DecodedStrings[68] ?? Decode(68, 4759, 8);
        }
        public static string CachedString69()
        {
            return DecodedStrings[69] ?? Decode(69, 4767, 10);
        }
        public static string CachedString70()
        {
            return DecodedStrings[70] ?? Decode(70, 4777, 8);
        }
        public static string CachedString71()
        {
            return DecodedStrings[71] ?? Decode(71, 4785, 6);
        }
        public static string CachedString72()
        {
            return DecodedStrings[72] ?? Decode(72, 4791, 6);
        }
        public static string CachedString73()
        {
            return DecodedStrings[73] ?? Decode(73, 4797, 7);
        }
        public static string CachedString74()
        {
            return DecodedStrings[74] ?? Decode(74, 4804, 5);
        }
        public static string CachedString75()
        {
            return DecodedStrings[75] ?? Decode(75, 4809, 5);
        }
        public static string CachedString76()
        {
            return DecodedStrings[76] ?? Decode(76, 4814, 7);
        }
        public static string CachedString77()
        {
            return DecodedStrings[77] ?? Decode(77, 4821, 7);
        }
        public static string CachedString78()
        {
            return DecodedStrings[78] ?? Decode(78, 4828, 8);
        }
        public static string CachedString79()
        {
            return DecodedStrings[79] ?? Decode(79, 4836, 10);
        }
        public static string CachedString80()
        {
            return DecodedStrings[80] ?? Decode(80, 4846, 24);
        }
        public static string CachedString81()
        {
            return DecodedStrings[81] ?? Decode(81, 4870, 40);
        }
        public static string CachedString82()
        {
            return DecodedStrings[82] ?? Decode(82, 4910, 14);
        }
        public static string CachedString83()
        {
            return DecodedStrings[83] ?? Decode(83, 4924, 13);
        }
        public static string CachedString84()
        {
            return DecodedStrings[84] ?? Decode(84, 4937, 44);
        }
        public static string CachedString85()
        {
            return DecodedStrings[85] ?? Decode(85, 4981, 54);
        }
        public static string CachedString86()
        {
            return DecodedStrings[86] ?? Decode(86, 5035, 37);
        }
        public static string CachedString87()
        {
            return DecodedStrings[87] ?? Decode(87, 5072, 45);
        }
        public static string CachedString88()
        {
            return DecodedStrings[88] ?? Decode(88, 5117, 50);
        }
        public static string CachedString89()
        {
            return DecodedStrings[89] ?? Decode(89, 5167, 54);
        }
        public static string CachedString90()
        {
            return DecodedStrings[90] ?? Decode(90, 5221, 37);
        }
        public static string CachedString91()
        {
            return DecodedStrings[91] ?? Decode(91, 5258, 63);
        }
        public static string CachedString92()
        {
            return DecodedStrings[92] ?? Decode(92, 5321, 20);
        }
        public static string CachedString93()
        {
            return DecodedStrings[93] ?? Decode(93, 5341, 22);
        }
        public static string CachedString94()
        {
            return DecodedStrings[94] ?? Decode(94, 5363, 42);
        }
        public static string CachedString95()
        {
            return DecodedStrings[95] ?? Decode(95, 5405, 46);
        }
        public static string CachedString96()
        {
            return DecodedStrings[96] ?? Decode(96, 5451, 15);
        }
        public static string CachedString97()
        {
            return DecodedStrings[97] ?? Decode(97, 5466, 11);
        }
        public static string CachedString98()
        {
            return DecodedStrings[98] ?? Decode(98, 5477, 9);
        }
        public static string CachedString99()
        {
            return DecodedStrings[99] ?? Decode(99, 5486, 9);
        }
        public static string CachedString100()
        {
            return DecodedStrings[100] ?? Decode(100, 5495, 10);
        }
        public static string CachedString101()
        {
            return DecodedStrings[101] ?? Decode(101, 5505, 5);
        }
        public static string CachedString102()
        {
            return DecodedStrings[102] ?? Decode(102, 5510, 4);
        }
        public static string CachedString103()
        {
            return DecodedStrings[103] ?? Decode(103, 5514, 10);
        }
        public static string CachedString104()
        {
            return DecodedStrings[104] ?? Decode(104, 5524, 7);
        }
        public static string CachedString105()
        {
            return DecodedStrings[105] ?? Decode(105, 5531, 11);
        }
        public static string CachedString106()
        {
            return DecodedStrings[106] ?? Decode(106, 5542, 7);
        }
        public static string CachedString107()
        {
            return DecodedStrings[107] ?? Decode(107, 5549, 9);
        }
        public static string CachedString108()
        {
            return DecodedStrings[108] ?? Decode(108, 5558, 11);
        }
        public static string CachedString109()
        {
            return DecodedStrings[109] ?? Decode(109, 5569, 8);
        }
        public static string CachedString110()
        {
            return DecodedStrings[110] ?? Decode(110, 5577, 8);
        }
        public static string CachedString111()
        {
            return DecodedStrings[111] ?? Decode(111, 5585, 12);
        }
        public static string CachedString112()
        {
            return DecodedStrings[112] ?? Decode(112, 5597, 14);
        }
        public static string CachedString113()
        {
            return DecodedStrings[113] ?? Decode(113, 5611, 19);
        }
        public static string CachedString114()
        {
            return DecodedStrings[114] ?? Decode(114, 5630, 18);
        }
        public static string CachedString115()
        {
            return DecodedStrings[115] ?? Decode(115, 5648, 27);
        }
        public static string CachedString116()
        {
            return DecodedStrings[116] ?? Decode(116, 5675, 47);
        }
        public static string CachedString117()
        {
            return DecodedStrings[117] ?? Decode(117, 5722, 28);
        }
        public static string CachedString118()
        {
            return DecodedStrings[118] ?? Decode(118, 5750, 33);
        }
        public static string CachedString119()
        {
            return DecodedStrings[119] ?? Decode(119, 5783, 24);
        }
        public static string CachedString120()
        {
            return DecodedStrings[120] ?? Decode(120, 5807, 32);
        }
        public static string CachedString121()
        {
            return DecodedStrings[121] ?? Decode(121, 5839, 23);
        }
        public static string CachedString122()
        {
            return DecodedStrings[122] ?? Decode(122, 5862, 34);
        }
        public static string CachedString123()
        {
            return DecodedStrings[123] ?? Decode(123, 5896, 36);
        }
        public static string CachedString124()
        {
            return DecodedStrings[124] ?? Decode(124, 5932, 45);
        }
        public static string CachedString125()
        {
            return DecodedStrings[125] ?? Decode(125, 5977, 20);
        }
        public static string CachedString126()
        {
            return DecodedStrings[126] ?? Decode(126, 5997, 22);
        }
        public static string CachedString127()
        {
            return DecodedStrings[127] ?? Decode(127, 6019, 29);
        }
        public static string CachedString128()
        {
            return DecodedStrings[128] ?? Decode(128, 6048, 34);
        }
        public static string CachedString129()
        {
            return DecodedStrings[129] ?? Decode(129, 6082, 29);
        }
        public static string CachedString130()
        {
            return DecodedStrings[130] ?? Decode(130, 6111, 37);
        }
        public static string CachedString131()
        {
            return DecodedStrings[131] ?? Decode(131, 6148, 5);
        }
        public static string CachedString132()
        {
            return DecodedStrings[132] ?? Decode(132, 6153, 16);
        }
        public static string CachedString133()
        {
            return DecodedStrings[133] ?? Decode(133, 6169, 17);
        }
        public static string CachedString134()
        {
            return DecodedStrings[134] ?? Decode(134, 6186, 16);
        }
        public static string CachedString135()
        {
            return DecodedStrings[135] ?? Decode(135, 6202, 7);
        }
        public static string CachedString136()
        {
            return DecodedStrings[136] ?? Decode(136, 6209, 17);
        }
        public static string CachedString137()
        {
            return DecodedStrings[137] ?? Decode(137, 6226, 27);
        }
        public static string CachedString138()
        {
            return DecodedStrings[138] ?? Decode(138, 6253, 22);
        }
        public static string CachedString139()
        {
            return DecodedStrings[139] ?? Decode(139, 6275, 36);
        }
        public static string CachedString140()
        {
            return DecodedStrings[140] ?? Decode(140, 6311, 9);
        }
        public static string CachedString141()
        {
            return DecodedStrings[141] ?? Decode(141, 6320, 21);
        }
        public static string CachedString142()
        {
            return DecodedStrings[142] ?? Decode(142, 6341, 11);
        }
        public static string CachedString143()
        {
            return DecodedStrings[143] ?? Decode(143, 6352, 14);
        }
        public static string CachedString144()
        {
            return DecodedStrings[144] ?? Decode(144, 6366, 13);
        }
        public static string CachedString145()
        {
            return DecodedStrings[145] ?? Decode(145, 6379, 44);
        }
        public static string CachedString146()
        {
            return DecodedStrings[146] ?? Decode(146, 6423, 28);
        }
        public static string CachedString147()
        {
            return DecodedStrings[147] ?? Decode(147, 6451, 25);
        }
        public static string CachedString148()
        {
            return DecodedStrings[148] ?? Decode(148, 6476, 6);
        }
        public static string CachedString149()
        {
            return DecodedStrings[149] ?? Decode(149, 6482, 10);
        }
        public static string CachedString150()
        {
            return DecodedStrings[150] ?? Decode(150, 6492, 3);
        }
        public static string CachedString151()
        {
            return DecodedStrings[151] ?? Decode(151, 6495, 16);
        }
        public static string CachedString152()
        {
            // Consecutive one-byte slices at 6511 and 6512. Each occupies exactly one byte, so the
            // next text begins at 6513.
            return DecodedStrings[152] ?? Decode(152, 6511, 1);
        }
        public static string CachedString153()
        {
            return DecodedStrings[153] ?? Decode(153, 6512, 1);
        }
        public static string CachedString154()
        {
            return DecodedStrings[154] ?? Decode(154, 6513, 15);
        }
        public static string CachedString155()
        {
            return DecodedStrings[155] ?? Decode(155, 6528, 19);
        }
        public static string CachedString156()
        {
            return DecodedStrings[156] ?? Decode(156, 6547, 13);
        }
        public static string CachedString157()
        {
            return DecodedStrings[157] ?? Decode(157, 6560, 27);
        }
        public static string CachedString158()
        {
            return DecodedStrings[158] ?? Decode(158, 6587, 32);
        }
        public static string CachedString159()
        {
            return DecodedStrings[159] ?? Decode(159, 6619, 32);
        }
        public static string CachedString160()
        {
            return DecodedStrings[160] ?? Decode(160, 6651, 7);
        }
        public static string CachedString161()
        {
            return DecodedStrings[161] ?? Decode(161, 6658, 10);
        }
        public static string CachedString162()
        {
            return DecodedStrings[162] ?? Decode(162, 6668, 7);
        }
        public static string CachedString163()
        {
            return DecodedStrings[163] ?? Decode(163, 6675, 10);
        }
        public static string CachedString164()
        {
            return DecodedStrings[164] ?? Decode(164, 6685, 27);
        }
        public static string CachedString165()
        {
            return DecodedStrings[165] ?? Decode(165, 6712, 47);
        }
        public static string CachedString166()
        {
            return DecodedStrings[166] ?? Decode(166, 6759, 5);
        }
        public static string CachedString167()
        {
            return DecodedStrings[167] ?? Decode(167, 6764, 5);
        }
        public static string CachedString168()
        {
            return DecodedStrings[168] ?? Decode(168, 6769, 2);
        }
        public static string CachedString169()
        {
            return DecodedStrings[169] ?? Decode(169, 6771, 3);
        }
        public static string CachedString170()
        {
            return DecodedStrings[170] ?? Decode(170, 6774, 15);
        }
        public static string CachedString171()
        {
            return DecodedStrings[171] ?? Decode(171, 6789, 21);
        }
        public static string CachedString172()
        {
            return DecodedStrings[172] ?? Decode(172, 6810, 4);
        }
        public static string CachedString173()
        {
            return DecodedStrings[173] ?? Decode(173, 6814, 8);
        }
        public static string CachedString174()
        {
            return DecodedStrings[174] ?? Decode(174, 6822, 15);
        }
        public static string CachedString175()
        {
            return DecodedStrings[175] ?? Decode(175, 6837, 30);
        }
        public static string CachedString176()
        {
            return DecodedStrings[176] ?? Decode(176, 6867, 17);
        }
        public static string CachedString177()
        {
            return DecodedStrings[177] ?? Decode(177, 6884, 30);
        }
        public static string CachedString178()
        {
            return DecodedStrings[178] ?? Decode(178, 6914, 4);
        }
        public static string CachedString179()
        {
            return DecodedStrings[179] ?? Decode(179, 6918, 5);
        }
        public static string CachedString180()
        {
            return DecodedStrings[180] ?? Decode(180, 6923, 7);
        }
        public static string CachedString181()
        {
            return DecodedStrings[181] ?? Decode(181, 6930, 13);
        }
        public static string CachedString182()
        {
            return DecodedStrings[182] ?? Decode(182, 6943, 4);
        }
        public static string CachedString183()
        {
            return DecodedStrings[183] ?? Decode(183, 6947, 8);
        }
        public static string CachedString184()
        {
            return DecodedStrings[184] ?? Decode(184, 6955, 9);
        }
        public static string CachedString185()
        {
            return DecodedStrings[185] ?? Decode(185, 6964, 28);
        }
        public static string CachedString186()
        {
            return DecodedStrings[186] ?? Decode(186, 6992, 25);
        }
        public static string CachedString187()
        {
            return DecodedStrings[187] ?? Decode(187, 7017, 9);
        }
        public static string CachedString188()
        {
            return DecodedStrings[188] ?? Decode(188, 7026, 23);
        }
        public static string CachedString189()
        {
            return DecodedStrings[189] ?? Decode(189, 7049, 36);
        }
        public static string CachedString190()
        {
            return DecodedStrings[190] ?? Decode(190, 7085, 43);
        }
        public static string CachedString191()
        {
            return DecodedStrings[191] ?? Decode(191, 7128, 56);
        }
        public static string CachedString192()
        {
            return DecodedStrings[192] ?? Decode(192, 7184, 5);
        }
        public static string CachedString193()
        {
            // Another one-byte slice, at 7189. The next text starts at 7190.
            return DecodedStrings[193] ?? Decode(193, 7189, 1);
        }
        public static string CachedString194()
        {
            return DecodedStrings[194] ?? Decode(194, 7190, 53);
        }
        public static string CachedString195()
        {
            return DecodedStrings[195] ?? Decode(195, 7243, 3);
        }
        public static string CachedString196()
        {
            return DecodedStrings[196] ?? Decode(196, 7246, 6);
        }
        public static string CachedString197()
        {
            return DecodedStrings[197] ?? Decode(197, 7252, 4);
        }
        public static string CachedString198()
        {
            return DecodedStrings[198] ?? Decode(198, 7256, 5);
        }
        public static string CachedString199()
        {
            return DecodedStrings[199] ?? Decode(199, 7261, 8);
        }
        public static string CachedString200()
        {
            return DecodedStrings[200] ?? Decode(200, 7269, 14);
        }
        public static string CachedString201()
        {
            return DecodedStrings[201] ?? Decode(201, 7283, 23);
        }
        public static string CachedString202()
        {
            return DecodedStrings[202] ?? Decode(202, 7306, 3);
        }
        public static string CachedString203()
        {
            return DecodedStrings[203] ?? Decode(203, 7309, 11);
        }
        public static string CachedString204()
        {
            return DecodedStrings[204] ?? Decode(204, 7320, 25);
        }
        public static string CachedString205()
        {
            return DecodedStrings[205] ?? Decode(205, 7345, 23);
        }
        public static string CachedString206()
        {
            return DecodedStrings[206] ?? Decode(206, 7368, 34);
        }
        public static string CachedString207()
        {
            return DecodedStrings[207] ?? Decode(207, 7402, 8);
        }
        public static string CachedString208()
        {
            return DecodedStrings[208] ?? Decode(208, 7410, 4);
        }
        public static string CachedString209()
        {
            return DecodedStrings[209] ?? Decode(209, 7414, 8);
        }
        public static string CachedString210()
        {
            return DecodedStrings[210] ?? Decode(210, 7422, 12);
        }
        public static string CachedString211()
        {
            return DecodedStrings[211] ?? Decode(211, 7434, 3);
        }
        public static string CachedString212()
        {
            return DecodedStrings[212] ?? Decode(212, 7437, 10);
        }
        public static string CachedString213()
        {
            return DecodedStrings[213] ?? Decode(213, 7447, 14);
        }
        public static string CachedString214()
        {
            return DecodedStrings[214] ?? Decode(214, 7461, 7);
        }
        public static string CachedString215()
        {
            return DecodedStrings[215] ?? Decode(215, 7468, 14);
        }
        public static string CachedString216()
        {
            return DecodedStrings[216] ?? Decode(216, 7482, 17);
        }
        public static string CachedString217()
        {
            return DecodedStrings[217] ?? Decode(217, 7499, 9);
        }
        public static string CachedString218()
        {
            return DecodedStrings[218] ?? Decode(218, 7508, 8);
        }
        public static string CachedString219()
        {
            return DecodedStrings[219] ?? Decode(219, 7516, 4);
        }
        public static string CachedString220()
        {
            return DecodedStrings[220] ?? Decode(220, 7520, 6);
        }
        public static string CachedString221()
        {
            return DecodedStrings[221] ?? Decode(221, 7526, 5);
        }
        public static string CachedString222()
        {
            return DecodedStrings[222] ?? Decode(222, 7531, 10);
        }
        public static string CachedString223()
        {
            return DecodedStrings[223] ?? Decode(223, 7541, 14);
        }
        public static string CachedString224()
        {
            return DecodedStrings[224] ?? Decode(224, 7555, 3);
        }
        public static string CachedString225()
        {
            return DecodedStrings[225] ?? Decode(225, 7558, 7);
        }
        public static string CachedString226()
        {
            return DecodedStrings[226] ?? Decode(226, 7565, 10);
        }
        public static string CachedString227()
        {
            return DecodedStrings[227] ?? Decode(227, 7575, 23);
        }
        public static string CachedString228()
        {
            return DecodedStrings[228] ?? Decode(228, 7598, 14);
        }
        public static string CachedString229()
        {
            return DecodedStrings[229] ?? Decode(229, 7612, 25);
        }
        public static string CachedString230()
        {
            return DecodedStrings[230] ?? Decode(230, 7637, 12);
        }
        public static string CachedString231()
        {
            return DecodedStrings[231] ?? Decode(231, 7649, 27);
        }
        public static string CachedString232()
        {
            return DecodedStrings[232] ?? Decode(232, 7676, 5);
        }
        public static string CachedString233()
        {
            return DecodedStrings[233] ?? Decode(233, 7681, 4);
        }
        public static string CachedString234()
        {
            return DecodedStrings[234] ?? Decode(234, 7685, 4);
        }
        public static string CachedString235()
        {
            return DecodedStrings[235] ?? Decode(235, 7689, 14);
        }
        public static string CachedString236()
        {
            return DecodedStrings[236] ?? Decode(236, 7703, 21);
        }
        public static string CachedString237()
        {
            return DecodedStrings[237] ?? Decode(237, 7724, 25);
        }
        public static string CachedString238()
        {
            return DecodedStrings[238] ?? Decode(238, 7749, 37);
        }
        public static string CachedString239()
        {
            return DecodedStrings[239] ?? Decode(239, 7786, 32);
        }
        public static string CachedString240()
        {
            return DecodedStrings[240] ?? Decode(240, 7818, 48);
        }
        public static string CachedString241()
        {
            return DecodedStrings[241] ?? Decode(241, 7866, 9);
        }
        public static string CachedString242()
        {
            return DecodedStrings[242] ?? Decode(242, 7875, 21);
        }
        public static string CachedString243()
        {
            return DecodedStrings[243] ?? Decode(243, 7896, 7);
        }
        public static string CachedString244()
        {
            return DecodedStrings[244] ?? Decode(244, 7903, 13);
        }
        public static string CachedString245()
        {
            return DecodedStrings[245] ?? Decode(245, 7916, 6);
        }
        public static string CachedString246()
        {
            return DecodedStrings[246] ?? Decode(246, 7922, 12);
        }
        public static string CachedString247()
        {
            return DecodedStrings[247] ?? Decode(247, 7934, 3);
        }
        public static string CachedString248()
        {
            return DecodedStrings[248] ?? Decode(248, 7937, 3);
        }
        public static string CachedString249()
        {
            return DecodedStrings[249] ?? Decode(249, 7940, 8);
        }
        public static string CachedString250()
        {
            return DecodedStrings[250] ?? Decode(250, 7948, 12);
        }
        public static string CachedString251()
        {
            return DecodedStrings[251] ?? Decode(251, 7960, 37);
        }
        public static string CachedString252()
        {
            return DecodedStrings[252] ?? Decode(252, 7997, 4);
        }
        public static string CachedString253()
        {
            return DecodedStrings[253] ?? Decode(253, 8001, 38);
        }
        public static string CachedString254()
        {
            return DecodedStrings[254] ?? Decode(254, 8039, 25);
        }
        public static string CachedString255()
        {
            return DecodedStrings[255] ?? Decode(255, 8064, 37);
        }
        public static string CachedString256()
        {
            return DecodedStrings[256] ?? Decode(256, 8101, 30);
        }
        public static string CachedString257()
        {
            return DecodedStrings[257] ?? Decode(257, 8131, 43);
        }
        public static string CachedString258()
        {
            return DecodedStrings[258] ?? Decode(258, 8174, 16);
        }
        public static string CachedString259()
        {
            return DecodedStrings[259] ?? Decode(259, 8190, 21);
        }
        public static string CachedString260()
        {
            return DecodedStrings[260] ?? Decode(260, 8211, 23);
        }
        public static string CachedString261()
        {
            return DecodedStrings[261] ?? Decode(261, 8234, 28);
        }
        public static string CachedString262()
        {
            return DecodedStrings[262] ?? Decode(262, 8262, 12);
        }
        public static string CachedString263()
        {
            return DecodedStrings[263] ?? Decode(263, 8274, 18);
        }
        public static string CachedString264()
        {
            return DecodedStrings[264] ?? Decode(264, 8292, 4);
        }
        public static string CachedString265()
        {
            return DecodedStrings[265] ?? Decode(265, 8296, 15);
        }
        public static string CachedString266()
        {
            return DecodedStrings[266] ?? Decode(266, 8311, 6);
        }
        public static string CachedString267()
        {
            // One-byte slice at 8317. The next text starts at 8318.
            return DecodedStrings[267] ?? Decode(267, 8317, 1);
        }
        public static string CachedString268()
        {
            return DecodedStrings[268] ?? Decode(268, 8318, 6);
        }
        public static string CachedString269()
        {
            return DecodedStrings[269] ?? Decode(269, 8324, 5);
        }
        public static string CachedString270()
        {
            return DecodedStrings[270] ?? Decode(270, 8329, 7);
        }
        public static string CachedString271()
        {
            return DecodedStrings[271] ?? Decode(271, 8336, 12);
        }
        public static string CachedString272()
        {
            return DecodedStrings[272] ?? Decode(272, 8348, 7);
        }
        public static string CachedString273()
        {
            return DecodedStrings[273] ?? Decode(273, 8355, 33);
        }
        public static string CachedString274()
        {
            return DecodedStrings[274] ?? Decode(274, 8388, 46);
        }
        public static string CachedString275()
        {
            return DecodedStrings[275] ?? Decode(275, 8434, 29);
        }
        public static string CachedString276()
        {
            return DecodedStrings[276] ?? Decode(276, 8463, 41);
        }
        public static string CachedString277()
        {
            return DecodedStrings[277] ?? Decode(277, 8504, 18);
        }
        public static string CachedString278()
        {
            return DecodedStrings[278] ?? Decode(278, 8522, 31);
        }
        public static string CachedString279()
        {
            return DecodedStrings[279] ?? Decode(279, 8553, 17);
        }
        public static string CachedString280()
        {
            return DecodedStrings[280] ?? Decode(280, 8570, 22);
        }
        public static string CachedString281()
        {
            return DecodedStrings[281] ?? Decode(281, 8592, 5);
        }
        public static string CachedString282()
        {
            return DecodedStrings[282] ?? Decode(282, 8597, 13);
        }
        public static string CachedString283()
        {
            return DecodedStrings[283] ?? Decode(283, 8610, 9);
        }
        public static string CachedString284()
        {
            return DecodedStrings[284] ?? Decode(284, 8619, 14);
        }
        public static string CachedString285()
        {
            return DecodedStrings[285] ?? Decode(285, 8633, 3);
        }
        public static string CachedString286()
        {
            return DecodedStrings[286] ?? Decode(286, 8636, 30);
        }
        public static string CachedString287()
        {
            return DecodedStrings[287] ?? Decode(287, 8666, 49);
        }
        public static string CachedString288()
        {
            return DecodedStrings[288] ?? Decode(288, 8715, 20);
        }
        public static string CachedString289()
        {
            return DecodedStrings[289] ?? Decode(289, 8735, 9);
        }
        public static string CachedString290()
        {
            return DecodedStrings[290] ?? Decode(290, 8744, 13);
        }
        public static string CachedString291()
        {
            return DecodedStrings[291] ?? Decode(291, 8757, 3);
        }
        public static string CachedString292()
        {
            return DecodedStrings[292] ?? Decode(292, 8760, 7);
        }
        public static string CachedString293()
        {
            return DecodedStrings[293] ?? Decode(293, 8767, 4);
        }
        public static string CachedString294()
        {
            return DecodedStrings[294] ?? Decode(294, 8771, 4);
        }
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
        public static string CachedString298()
        {
            return DecodedStrings[298] ?? Decode(298, 8811, 29);
        }
        public static string CachedString299()
        {
            return DecodedStrings[299] ?? Decode(299, 8840, 19);
        }
        public static string CachedString300()
        {
            return DecodedStrings[300] ?? Decode(300, 8859, 39);
        }
        public static string CachedString301()
        {
            return DecodedStrings[301] ?? Decode(301, 8898, 23);
        }
        public static string CachedString302()
        {
            return DecodedStrings[302] ?? Decode(302, 8921, 21);
        }
        public static string CachedString303()
        {
            return DecodedStrings[303] ?? Decode(303, 8942, 8);
        }
        public static string CachedString304()
        {
            return DecodedStrings[304] ?? Decode(304, 8950, 10);
        }
        public static string CachedString305()
        {
            return DecodedStrings[305] ?? Decode(305, 8960, 6);
        }
        public static string CachedString306()
        {
            return DecodedStrings[306] ?? Decode(306, 8966, 6);
        }
        public static string CachedString307()
        {
            return DecodedStrings[307] ?? Decode(307, 8972, 12);
        }
        public static string CachedString308()
        {
            return DecodedStrings[308] ?? Decode(308, 8984, 17);
        }
        public static string CachedString309()
        {
            return DecodedStrings[309] ?? Decode(309, 9001, 19);
        }
        public static string CachedString310()
        {
            return DecodedStrings[310] ?? Decode(310, 9020, 30);
        }
        public static string CachedString311()
        {
            return DecodedStrings[311] ?? Decode(311, 9050, 31);
        }
        public static string CachedString312()
        {
            return DecodedStrings[312] ?? Decode(312, 9081, 60);
        }
        public static string CachedString313()
        {
            return DecodedStrings[313] ?? Decode(313, 9141, 5);
        }
        public static string CachedString314()
        {
            return DecodedStrings[314] ?? Decode(314, 9146, 15);
        }
        public static string CachedString315()
        {
            return DecodedStrings[315] ?? Decode(315, 9161, 15);
        }
        public static string CachedString316()
        {
            // One-byte slice at 9176, followed by a two-byte slice at 9177. The next text after
            // those starts at 9179.
            return DecodedStrings[316] ?? Decode(316, 9176, 1);
        }
        public static string CachedString317()
        {
            return DecodedStrings[317] ?? Decode(317, 9177, 2);
        }
        public static string CachedString318()
        {
            return DecodedStrings[318] ?? Decode(318, 9179, 27);
        }
        public static string CachedString319()
        {
            return DecodedStrings[319] ?? Decode(319, 9206, 45);
        }
        public static string CachedString320()
        {
            return DecodedStrings[320] ?? Decode(320, 9251, 26);
        }
        public static string CachedString321()
        {
            return DecodedStrings[321] ?? Decode(321, 9277, 33);
        }
        public static string CachedString322()
        {
            return DecodedStrings[322] ?? Decode(322, 9310, 7);
        }
        public static string CachedString323()
        {
            return DecodedStrings[323] ?? Decode(323, 9317, 10);
        }
        public static string CachedString324()
        {
            return DecodedStrings[324] ?? Decode(324, 9327, 3);
        }
        public static string CachedString325()
        {
            return DecodedStrings[325] ?? Decode(325, 9330, 38);
        }
        public static string CachedString326()
        {
            // A 70-byte slice from 9368 to 9438, the longest text after the early long run.
            return DecodedStrings[326] ?? Decode(326, 9368, 70);
        }
        public static string CachedString327()
        {
            return DecodedStrings[327] ?? Decode(327, 9438, 4);
        }
        public static string CachedString328()
        {
            return DecodedStrings[328] ?? Decode(328, 9442, 2);
        }
        public static string CachedString329()
        {
            return DecodedStrings[329] ?? Decode(329, 9444, 11);
        }
        public static string CachedString330()
        {
            return DecodedStrings[330] ?? Decode(330, 9455, 19);
        }
        public static string CachedString331()
        {
            return DecodedStrings[331] ?? Decode(331, 9474, 6);
        }
        public static string CachedString332()
        {
            return DecodedStrings[332] ?? Decode(332, 9480, 8);
        }
        public static string CachedString333()
        {
            return DecodedStrings[333] ?? Decode(333, 9488, 5);
        }
        public static string CachedString334()
        {
            return DecodedStrings[334] ?? Decode(334, 9493, 10);
        }
        public static string CachedString335()
        {
            return DecodedStrings[335] ?? Decode(335, 9503, 5);
        }
        public static string CachedString336()
        {
            return DecodedStrings[336] ?? Decode(336, 9508, 10);
        }
        public static string CachedString337()
        {
            return DecodedStrings[337] ?? Decode(337, 9518, 2);
        }
        public static string CachedString338()
        {
            // One-byte slice at 9520. The next text starts at 9521.
            return DecodedStrings[338] ?? Decode(338, 9520, 1);
        }
        public static string CachedString339()
        {
            return DecodedStrings[339] ?? Decode(339, 9521, 23);
        }
        public static string CachedString340()
        {
            return DecodedStrings[340] ?? Decode(340, 9544, 37);
        }
        public static string CachedString341()
        {
            return DecodedStrings[341] ?? Decode(341, 9581, 17);
        }
        public static string CachedString342()
        {
            return DecodedStrings[342] ?? Decode(342, 9598, 30);
        }
        public static string CachedString343()
        {
            return DecodedStrings[343] ?? Decode(343, 9628, 7);
        }
        public static string CachedString344()
        {
            return DecodedStrings[344] ?? Decode(344, 9635, 10);
        }
        public static string CachedString345()
        {
            return DecodedStrings[345] ?? Decode(345, 9645, 6);
        }
        public static string CachedString346()
        {
            return DecodedStrings[346] ?? Decode(346, 9651, 8);
        }
        public static string CachedString347()
        {
            return DecodedStrings[347] ?? Decode(347, 9659, 7);
        }
        public static string CachedString348()
        {
            return DecodedStrings[348] ?? Decode(348, 9666, 6);
        }
        public static string CachedString349()
        {
            return DecodedStrings[349] ?? Decode(349, 9672, 7);
        }
        public static string CachedString350()
        {
            return DecodedStrings[350] ?? Decode(350, 9679, 32);
        }
        public static string CachedString351()
        {
            return DecodedStrings[351] ?? Decode(351, 9711, 42);
        }
        public static string CachedString352()
        {
            return DecodedStrings[352] ?? Decode(352, 9753, 7);
        }
        public static string CachedString353()
        {
            return DecodedStrings[353] ?? Decode(353, 9760, 6);
        }
        public static string CachedString354()
        {
            return DecodedStrings[354] ?? Decode(354, 9766, 10);
        }
        public static string CachedString355()
        {
            return DecodedStrings[355] ?? Decode(355, 9776, 10);
        }
        public static string CachedString356()
        {
            return DecodedStrings[356] ?? Decode(356, 9786, 3);
        }
        public static string CachedString357()
        {
            return DecodedStrings[357] ?? Decode(357, 9789, 16);
        }
        public static string CachedString358()
        {
            return DecodedStrings[358] ?? Decode(358, 9805, 14);
        }
        public static string CachedString359()
        {
            return DecodedStrings[359] ?? Decode(359, 9819, 16);
        }
        public static string CachedString360()
        {
            return DecodedStrings[360] ?? Decode(360, 9835, 25);
        }
        public static string CachedString361()
        {
            return DecodedStrings[361] ?? Decode(361, 9860, 8);
        }
        public static string CachedString362()
        {
            return DecodedStrings[362] ?? Decode(362, 9868, 4);
        }
        public static string CachedString363()
        {
            return DecodedStrings[363] ?? Decode(363, 9872, 6);
        }
        public static string CachedString364()
        {
            return DecodedStrings[364] ?? Decode(364, 9878, 18);
        }
        public static string CachedString365()
        {
            return DecodedStrings[365] ?? Decode(365, 9896, 9);
        }
        public static string CachedString366()
        {
            return DecodedStrings[366] ?? Decode(366, 9905, 5);
        }
        public static string CachedString367()
        {
            return DecodedStrings[367] ?? Decode(367, 9910, 5);
        }
        public static string CachedString368()
        {
            return DecodedStrings[368] ?? Decode(368, 9915, 10);
        }
        public static string CachedString369()
        {
            return DecodedStrings[369] ?? Decode(369, 9925, 27);
        }
        public static string CachedString370()
        {
            return DecodedStrings[370] ?? Decode(370, 9952, 44);
        }
        public static string CachedString371()
        {
            return DecodedStrings[371] ?? Decode(371, 9996, 7);
        }
        public static string CachedString372()
        {
            // The first offset above 10000. Offsets are int, so the table is far from any overflow
            // limit.
            return DecodedStrings[372] ?? Decode(372, 10003, 17);
        }
        public static string CachedString373()
        {
            // The last text. It ends at 10020 + 5 = 10025, the minimum length EncodedBytes must
            // have. A text appended after it would start at offset 10025 and use slot 374, which
            // would require DecodedStrings to grow to 375 slots.
            return DecodedStrings[373] ?? Decode(373, 10020, 5);
        }

    }
}
