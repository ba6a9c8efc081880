// Stand-in for the ActionCode.WolfAI animal package: AnimalScript only names its namespace.
namespace ActionCode.WolfAI
{
}
