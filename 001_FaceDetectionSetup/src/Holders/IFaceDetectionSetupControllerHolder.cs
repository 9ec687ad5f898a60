/*
 * Holder contract that adds an electronics-id lookup for face-detection setup controllers to the
 * generic holder.
 */
using FaceDetectionSetup.Module;
using GeneralModuleUi.Holders;
using OptoProductModuleApi.Dtos;

namespace FaceDetectionSetup.Holders
{
    public interface IFaceDetectionSetupControllerHolder : IHolder<EntityId, IFaceDetectionSetupController>
    {
        IFaceDetectionSetupController GetController( EntityId electronicsId );
    }
}
