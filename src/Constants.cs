/*
 * Shared numbers: the 16 by 16 board size that MainControl uses to index cells, the person and
 * machine codes -1 and -2 that also appear as game results, and weights that grow tenfold from
 * ONE_KAR to FIVE_KAR.
 */
namespace KrestikNolik
{
    public static class Constants
    {
        public static int MACHIN_KAR_INT = -2;
        public static int PERSON_KAR_INT = -1;
        public static int INITIAL_KAR_INT = 0;
        public static int HORIZONTAL_FIELDS_COUNT = 16;
        public static int VERTICAL_FIELDS_COUNT = 16;
        public static int ONE_KAR = 1;
        public static int TWO_KAR = 10;
        public static int THREE_KAR = 100;
        public static int FOUR_KAR = 1000;
        public static int FIVE_KAR = 10000;
    }
}
