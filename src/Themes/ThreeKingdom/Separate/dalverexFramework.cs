// The namespace ThreeKingdom_MainGame imports; it uses none of its types.
namespace dalverexFramework
{
}
