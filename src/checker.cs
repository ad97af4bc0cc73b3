/*
 * Declares Checker with an empty constructor and an empty static prepareTmp.
 */
namespace MobileMailService3
{
    public class Checker
    {
        public Checker()
        {
        }

        public static void prepareTmp()
        {
        }
    }
}
