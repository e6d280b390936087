/*
 * Supplies the text values the other analytics files read through ResourceStrings: service names,
 * manifest keys, notification and setting names, and error messages. All of them come from one
 * byte table. The static constructor transforms the table in place once. Each accessor then
 * converts its fixed byte range to a UTF-8 string on first use and stores it in its own cache
 * slot, so later calls return the stored instance. Other files depend on these values staying the
 * same across calls, for example ServiceName, which is used both to name the service and to
 * retrieve it in LibraryActivator.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Ace.Analytics.Strings
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class ResourceStrings
    {
        /// <summary>
        /// Holds the table in encoded form until the static constructor finishes, and in decoded
        /// form afterwards. The offsets and lengths used by the accessors index into the decoded
        /// bytes.
        /// </summary>
        internal static byte[] encodedStrings;
        /// <summary>
        /// One slot per accessor, numbered 0 to 25, and each accessor uses a different slot. A null
        /// slot means that string has not been read yet, and ReadString fills it.
        /// </summary>
        internal static string[] stringCache;

        static ResourceStrings()
        {
            // The array size must match the number of slots the accessors use, or the highest slot
            // throws IndexOutOfRangeException.
            stringCache = new string[26];
            encodedStrings = new byte[]
            {
                238, 202, 220, 200, 237, 192, 192, 193, 199, 192, 212, 206, 212, 244, 193, 215, 204, 210, 219, 220,
                210, 243, 206, 214, 203, 231, 213, 221, 211, 218, 209, 193, 248, 242, 197, 232, 224, 230, 234, 232,
                241, 247, 214, 228, 244, 244, 237, 234, 244, 223, 203, 241, 255, 237, 236, 209, 251, 241, 226, 240,
                228, 238, 196, 231, 133, 155, 141, 155, 154, 134, 137, 158, 163, 147, 137, 168, 136, 142, 144, 140,
                155, 151, 145, 138, 155, 141, 189, 158, 134, 154, 159, 159, 165, 146, 134, 131, 163, 168, 173, 186,
                130, 166, 174, 191, 163, 177, 185, 147, 163, 160, 173, 182, 174, 190, 170, 188, 186, 156, 189, 177,
                190, 177, 177, 178, 189, 164, 128, 189, 88, 68, 95, 108, 86, 76, 73, 93, 86, 74, 79, 79,
                85, 99, 101, 113, 123, 100, 123, 118, 114, 115, 121, 126, 102, 124, 98, 110, 119, 115, 112, 112,
                78, 72, 105, 103, 96, 96, 120, 45, 112, 102, 103, 104, 117, 115, 97, 119, 58, 117, 109, 117,
                114, 63, 114, 114, 102, 122, 118, 120, 117, 118, 96, 124, 5, 5, 56, 27, 1, 12, 9, 30,
                17, 67, 3, 14, 11, 23, 8, 0, 14, 30, 88, 26, 31, 19, 16, 24, 22, 83, 7, 24,
                2, 31, 84, 27, 63, 39, 36, 105, 33, 61, 108, 40, 47, 51, 52, 56, 102, 38, 39, 49,
                51, 45, 49, 45, 39, 127, 50, 60, 63, 54, 19, 62, 58, 59, 49, 54, 222, 194, 199, 199,
                142, 221, 201, 222, 215, 207, 212, 129, 192, 200, 214, 133, 193, 139, 197, 153, 204, 218, 207, 200,
                222, 199, 213, 213, 150, 222, 218, 149, 235, 171, 230, 252, 226, 227, 172, 226, 224, 233, 229, 226,
                242, 195, 197, 209, 219, 196, 219, 214, 210, 211, 217, 222, 198, 214, 212, 193, 228, 248, 247, 240,
                153, 152, 200, 128, 128, 155, 137, 159, 131, 128, 148, 136, 137, 137, 196, 134, 155, 151, 148, 156,
                154, 223, 139, 148, 134, 155, 208, 159, 131, 155, 152, 213, 165, 185, 232, 172, 163, 191, 184, 180,
                226, 170, 174, 181, 163, 181, 165, 166, 174, 178, 183, 183, 254, 177, 189, 176, 183, 134, 158, 152,
                128, 146, 134, 134, 107, 103, 119, 96, 96, 123, 105, 127, 99, 96, 116, 104, 105, 105, 106, 74,
                26, 127, 89, 77, 95, 124, 83, 81, 94, 86, 83, 69, 89, 69, 20, 71, 111, 127, 125, 123,
                96, 106, 104, 45, 100, 108, 114, 33, 125, 55, 121, 75, 117, 111, 113, 127, 119, 124, 125, 105,
                123, 124, 126, 49, 88, 118, 121, 112, 74, 8, 9, 7, 0, 0, 24, 77, 0, 6, 64, 15,
                19, 11, 8, 38, 21, 23, 20, 28, 29, 11, 19, 15, 82, 39, 9, 1, 19, 87, 23, 20,
                36, 37, 39, 61, 110, 45, 41, 109, 44, 54, 44, 45, 7, 51, 48, 32, 55, 43, 44, 48,
                48, 56, 124, 41, 61, 115, 34, 52, 49, 62, 39, 33, 207, 217, 136, 205, 219, 223, 192, 196,
                193, 194, 212, 196, 134, 228, 203, 201, 214, 222, 219, 205, 209, 205, 156, 233, 203, 195, 213, 145,
                208, 216, 198, 149, 196, 228, 252, 224, 232, 230, 239, 236, 246, 234, 239, 239, 166, 252, 180, 248,
                219, 239, 236, 252, 243, 239, 232, 244, 252, 244, 176, 229, 249, 183, 230, 240, 158, 153, 129, 140,
                152, 138, 204, 152, 140, 142, 129, 145, 150, 130, 128, 197, 153, 148, 148, 149, 155, 156, 136, 146,
                128, 211, 150, 158, 132, 215, 143, 197, 183, 133, 167, 233, 141, 160, 160, 161, 167, 160, 180, 174,
                180, 231, 182, 160, 189, 178, 171, 173, 187, 173, 185, 185, 242, 181, 191, 163, 246, 185, 187, 161,
                67, 77, 65, 74, 79, 91, 69, 66, 76, 3, 91, 17, 91, 99, 69, 81, 91, 27, 123, 86,
                82, 83, 89, 94, 70, 92, 66, 17, 77, 7, 73, 21, 108, 100, 122, 41, 117, 62, 113, 45,
                107, 112, 32, 111, 105, 115, 36, 119, 127, 124, 113, 106, 106, 122, 110, 120, 118, 51, 121, 127,
                54, 116, 123, 123, 30, 10, 1, 7, 11, 29, 40, 12, 22, 2, 64, 34, 9, 11, 8, 0,
                25, 15, 23, 11, 94, 4, 76, 0, 82, 21, 31, 3, 86, 12, 69, 8, 106, 34, 59, 105,
                32, 32, 56, 109, 35, 99, 54, 32, 42, 46, 32, 101, 19, 31, 57, 45, 63, 28, 51, 49,
                62, 54, 51, 37, 57, 37
            };

            // Each stored byte x at position i becomes x ^ i ^ 170. Because the position is part
            // of the key, equal stored bytes at different positions give different results. The
            // loop must run exactly once: XOR undoes itself, so a second pass would restore the
            // stored values.
            for (int index = 0; index < encodedStrings.Length; index++)
            {
                encodedStrings[index] = (byte)(encodedStrings[index] ^ index ^ 170);
            }
        }

        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8 and caches the result in the given
        /// slot. Length counts bytes, not characters, so any multi-byte character takes more than
        /// one byte of the range.
        /// </summary>
        private static string ReadString(int slot, int offset, int length)
        {
            string value = Encoding.UTF8.GetString(encodedStrings, offset, length);
            stringCache[slot] = value;
            return value;
        }

        public static string ServiceName()
        {
            // The ranges are laid end to end: slot 0 covers offsets 0 to 19, slot 1 starts at 20
            // for 5 bytes, and slot 2 starts at 25, the sum of the previous offset and length.
            // Changing one length shifts every range after it.
            return stringCache[0] ?? ReadString(0, 0, 20);
        }

        public static string ServiceTypeName()
        {
            return stringCache[1] ?? ReadString(1, 20, 5);
        }

        public static string TelemetrySectionName()
        {
            return stringCache[2] ?? ReadString(2, 25, 9);
        }

        public static string ManifestTypeKey()
        {
            return stringCache[3] ?? ReadString(3, 34, 15);
        }

        public static string ManifestTypeValue()
        {
            return stringCache[4] ?? ReadString(4, 49, 6);
        }

        public static string LibraryPropertiesKey()
        {
            return stringCache[5] ?? ReadString(5, 55, 17);
        }

        public static string ExportsKey()
        {
            return stringCache[6] ?? ReadString(6, 72, 3);
        }

        public static string InitialiserSectionKey()
        {
            return stringCache[7] ?? ReadString(7, 75, 11);
        }

        public static string ActionServicesKey()
        {
            return stringCache[8] ?? ReadString(8, 86, 14);
        }

        public static string RegisteredCallbacksKey()
        {
            return stringCache[9] ?? ReadString(9, 100, 26);
        }

        public static string ThrowOnErrorSettingName()
        {
            return stringCache[10] ?? ReadString(10, 126, 15);
        }

        public static string DataCollectorNotification()
        {
            return stringCache[11] ?? ReadString(11, 141, 20);
        }

        public static string MissingNotificationTypeError()
        {
            return stringCache[12] ?? ReadString(12, 161, 33);
        }

        public static string MissingActivityNameError()
        {
            return stringCache[13] ?? ReadString(13, 194, 56);
        }

        public static string MissingCollectionErrorFormat()
        {
            return stringCache[14] ?? ReadString(14, 250, 51);
        }

        public static string CollectionResultNotification()
        {
            return stringCache[15] ?? ReadString(15, 301, 14);
        }

        public static string MissingInteractionNameError()
        {
            return stringCache[16] ?? ReadString(16, 315, 62);
        }

        public static string DefaultInteractionCollector()
        {
            return stringCache[17] ?? ReadString(17, 377, 21);
        }

        public static string NoCollectorsForNotificationFormat()
        {
            // Like the other names ending in Format, this value is passed to string.Format along
            // with the notification name.
            return stringCache[18] ?? ReadString(18, 398, 33);
        }

        public static string MissingCollectorNotificationError()
        {
            return stringCache[19] ?? ReadString(19, 431, 32);
        }

        public static string NullCollectorTypeError()
        {
            return stringCache[20] ?? ReadString(20, 463, 29);
        }

        public static string DuplicateCollectorFormat()
        {
            return stringCache[21] ?? ReadString(21, 492, 68);
        }

        public static string UnregisteredNotificationFormat()
        {
            return stringCache[22] ?? ReadString(22, 560, 49);
        }

        public static string UnregisteredCollectorFormat()
        {
            return stringCache[23] ?? ReadString(23, 609, 44);
        }

        public static string CollectorNotResolvedFormat()
        {
            // Formatted with the unresolved type's name and the notification name in
            // GetSingleCollectorInstance.
            return stringCache[24] ?? ReadString(24, 653, 57);
        }

        public static string CollectorWrongTypeFormat()
        {
            // The last range, starting at offset 710 for 56 bytes; it is formatted with the type
            // name and the notification name when a resolved service does not implement
            // IDataCollector.
            return stringCache[25] ?? ReadString(25, 710, 56);
        }
    }
}
