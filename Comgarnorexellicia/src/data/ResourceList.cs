/*
 * A doubly linked list node holding one IDResource, created with next and prev both null.
 */
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.data {
    public class ResourceList {
        public IDResource resource;

        public ResourceList next;
        public ResourceList prev;

        public ResourceList(IDResource res) {
            resource = res;
            next = prev = null;
        }
    }
}
