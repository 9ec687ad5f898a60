/*
 * Keeps face-detection setup controllers keyed by entity id. GetController is a named alias for
 * the base holder's Get lookup.
 */
using FaceDetectionSetup.Module;
using GeneralModuleUi.Holders;
using OptoProductModuleApi.Dtos;

namespace FaceDetectionSetup.Holders
{
    public class FaceDetectionSetupControllerHolder : AbstractHolder<EntityId, IFaceDetectionSetupController>, IFaceDetectionSetupControllerHolder
    {
        
        public IFaceDetectionSetupController GetController( EntityId electronicsId )
        {
            return Get(electronicsId);
        }
        
    }
}
