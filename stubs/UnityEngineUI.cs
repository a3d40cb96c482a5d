// Stand-in for Unity's UI namespace, which the scripts import but take nothing from.
namespace UnityEngine.UI { }
