// The namespace the bonus machine's scripts import; they use none of its types.
namespace FSMGame
{
}
