/*
 * Maps a TypeLayer value to a layer index by casting its underlying integer.
 */
using UnityEngine;

public static class LayersSetting  {

    public static int GetIndexLayerByType(TypeLayer type) {
        return (int)type;
    }

}
