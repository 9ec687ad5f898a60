/*
 * Contract for getting the combined GenICam/Gardasoft controller registered under an EntityId key.
 */
using GeneralModuleUi.Holders;
using GenICamGardasoftSetup.Module;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Holders
{
    public interface IGenICamGardasoftSetupControllerHolder : IHolder<EntityId, IGenICamGardasoftController>
    {
        IGenICamGardasoftController GetController(EntityId electronicsId);
    }
}
