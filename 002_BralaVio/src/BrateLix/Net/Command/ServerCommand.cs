// Server commands named by what they return; MAP_PASSMAP_LIST: the dungeon star-award claim, whose reply carries the award list.
namespace BrateLix.Net.Command
{
    public enum ServerCommand
    {
        MAP_PASSMAP_LIST = 30003
    }
}
