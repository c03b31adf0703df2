/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace AlvaVel.Fragments
{
    class TestClass
    {
        public TestClass()
        {
        }
    }
}
