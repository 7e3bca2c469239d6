// MiniJSON and Kakera: libraries that the scripts import but of which they call nothing, and that no
// package registry here serves. Their empty namespaces are all that the scripts' using lines need.
namespace MiniJSON { }

namespace Kakera { }
