// Imported by TameHorseGame; holds nothing yet. RandomElement lives in NorroVik.Extensions.Random: one here
// would make TameHorseGame's call ambiguous.
namespace NorroVik.Extensions.Collections
{
}
