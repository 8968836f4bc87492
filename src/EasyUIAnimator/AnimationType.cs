/*
 * Enumerates the kinds of animation, one value per animated property or renderer type.
 */
namespace EasyUIAnimator {
    public enum AnimationType {
        MOVE,
        SCALE,
        ROTATION,
        IMAGE,
        GROUP,
        SPRITE_RENDERER,
        MESH_RENDERER
    }
}
