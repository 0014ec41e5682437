/*
 * Lets CloseRequestObserver ask its owner to shut down.
 */
namespace ObriRio.MelviNor {
    interface ICloseRequestObserver {
        void CloseForm();
    }
}
