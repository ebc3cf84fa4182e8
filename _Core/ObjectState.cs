namespace _Core
{
    /// <summary>
    /// Life-cycle flags of an entity or component. A new state updates, draws and is visible to
    /// the game; it is neither initialised nor marked for deletion. Each call without an argument
    /// reads a flag, and with one sets it.
    /// </summary>
    public class ObjectState
    {
        bool update = true;
        bool draw = true;
        bool delete = false;
        bool isInitialised = false;
        bool visibleToGame = true;

        public bool canUpdate()
        {
            return update;
        }

        public void canUpdate(bool b)
        {
            update = b;
        }

        public bool canDraw()
        {
            return draw;
        }

        public void canDraw(bool b)
        {
            draw = b;
        }

        public bool deleteMe()
        {
            return delete;
        }

        public void deleteMe(bool b)
        {
            delete = b;
        }

        public bool initialised()
        {
            return isInitialised;
        }

        public void initialise()
        {
            isInitialised = true;
        }

        public bool isVisibleToGame()
        {
            return visibleToGame;
        }

        public void isVisibleToGame(bool b)
        {
            visibleToGame = b;
        }
    }
}
