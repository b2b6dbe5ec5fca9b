// DetectEruptionRockCollision imports this namespace but uses nothing from it.
namespace PURRNET_Sample.Helpers
{
}
