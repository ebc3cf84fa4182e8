/*
 * Named collection of IDatabase instances, keyed by string.
 */
namespace _Core {

    public class Database : GenericContainer<string, IDatabase> {
    }

}
