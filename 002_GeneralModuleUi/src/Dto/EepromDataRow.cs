/*
 * Pairs an EEPROM row index with the bytes it holds, both settable.
 */
namespace GeneralModuleUi.Dto {
    public class EepromDataRow {
        public EepromDataRow(int index, byte[] bytes) {
            Index = index;
            Bytes = bytes;
        }

        public int Index { get; set; }

        public byte[] Bytes { get; set; }
    }
}
