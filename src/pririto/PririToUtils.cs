/*
 * ExtendIntegerTable returns a table entry, and past the end it extends the table linearly using
 * the step between the last two entries.
 */
using pririto.events;

namespace pririto {
    public class PririToUtils {
        public PririToUtils() {
        }

        public static int ExtendIntegerTable(int[] table, int index)
        {
            if (index < table.Length)
            {
                return table[index];
            }
            else
            {
                // For {10,20,35} and index 4 the result is (35-20)*(4-3+1)+35 = 65. This needs at
                // least two entries.
                return (table[table.Length - 1] - table[table.Length - 2]) * (index - table.Length + 1) + table[table.Length - 1];
            }
        }
    }

}
