/*
 * Control scheme choice numbered from 1, so default value 0 matches neither.
 */
namespace GameSupport {

    public enum CONTROLLER_TYPE
    {
        TYPE1 = 1,
        TYPE2 = 2
    }
}
