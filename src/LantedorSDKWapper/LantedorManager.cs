/*
 * Declares an internal class with an empty constructor and no state.
 */
namespace LantedorSDKWapper
{
    class LantedorManager
    {
        public LantedorManager()
        {

        }
    }
}
