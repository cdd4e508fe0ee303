// The game's UI namespace, named by the usings of FacebookManager and DataServer
namespace UI
{
}
