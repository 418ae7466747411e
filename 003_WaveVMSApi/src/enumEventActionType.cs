/*
 * Kinds of action an event rule can run, such as recording, mail, sounds, PTZ presets, HTTP
 * requests and layouts. undefinedAction comes first, so it takes the default value 0.
 */
namespace WaveVMSApi
{
    public enum enumEventActionType
    {
        undefinedAction,
        cameraOutputAction,
        bookmarkAction,
        cameraRecordingAction,
        panicRecordingAction,
        sendMailAction,
        diagnosticsAction,
        showPopupAction,
        playSoundAction,
        playSoundOnceAction,
        sayTextAction,
        executePtzPresetAction,
        showTextOverlayAction,
        showOnAlarmLayoutAction,
        execHttpRequestAction,
        acknowledgeAction,
        fullscreenCameraAction,
        exitFullscreenAction,
        openLayoutAction,
        buzzerAction,
        pushNotificationAction,
    }
}
