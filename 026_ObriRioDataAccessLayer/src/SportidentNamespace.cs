// DbDataAccessLayer.cs imports this namespace but uses nothing from it; declared here so the import resolves.
namespace ObriRio.UtilityClasses.Sportident
{
}
