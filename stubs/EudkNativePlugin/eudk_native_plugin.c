/*
 * Stand-in for the EUDK native plug-in "eudk_native_plugin" (stubs/EudkNativePlugin): the globe
 * renderer and tile streamer that 003_Google's EUDKNativeBindings and Memory call through
 * [DllImport("eudk_native_plugin")]. It streams and renders nothing: no tile ever arrives, so the
 * rock node callbacks are kept but never called and every traversal result is empty. What it does
 * for real is the geometry its callers need: geographic coordinates on the WGS84 ellipsoid, the
 * globe's earth-centred frame, and the viewer's local "start space".
 *
 * How it is built and loaded: EudkNativePlugin.csproj compiles this one file with the machine's C
 * compiler (`cc -shared -fPIC`) into libeudk_native_plugin.so and puts it beside the assemblies of
 * every project that references it (the program, the tests, the host). .NET's own DllImport probing
 * finds "libeudk_native_plugin.so" there on Linux: no resolver, no setting. A managed stand-in
 * cannot take these calls, since .NET binds a DllImport by looking the name up in a native
 * library's symbol table.
 *
 * Frames (all in metres, or metres divided by the viewer scale in start space):
 * - Globe ("keyhole") frame: earth-centred, right-handed. With up direction 2 (Z) it is the usual
 *   one: x through latitude 0 / longitude 0, y through latitude 0 / longitude 90 east, z through
 *   the north pole. The GeoView's up direction (0 = X, 1 = Y, 2 = Z, as the bindings describe it)
 *   names the globe axis that runs through the north pole; the other two follow in cyclic order.
 * - Start space: right-handed, at the GeoView's location: x east, y up (the ellipsoid's normal),
 *   z south, turned about y by the heading (heading 0 looks north along -z, 90 looks east). The
 *   GeoView's location sits at its anchor point, and a viewer scale s shrinks the world by 1/s.
 *   Unity world space is start space with z negated (EUDKNativeBindings): x east, y up, z north.
 */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* WGS84 */
static const double WGS84_A = 6378137.0;
static const double WGS84_F = 1.0 / 298.257223563;
#define WGS84_E2 (WGS84_F * (2.0 - WGS84_F))

/* The managed structs of EUDKNativeBindings, field for field. */
typedef struct
{
	double latitude_degrees;
	double longitude_degrees;
	double altitude_meters;
} GeoLocation;

typedef struct
{
	double x;
	double y;
	double z;
} Point3d;

typedef struct
{
	GeoLocation geo_location;
	Point3d anchor_point_in_start_space;
	double heading_degrees;
	double viewer_scale;
	int up_direction;
} GeoView;

/* EUDKNativePluginData.TraversalResult */
typedef struct
{
	void *major;
	void *minor;
	void *num_digits;
	void *opacity;
	void *octant_mask;
} TraversalResult;

/* The start space of a GeoView: start = anchor + rot * (globe - origin) / scale. */
typedef struct
{
	double rot[3][3];
	double origin[3];
	double anchor[3];
	double scale;
	int up;
} StartFrame;

static struct
{
	int started;
	GeoView view;
	double date_and_time;
	double level_of_detail_bias;
	int max_cache_size;
	int decode_proto_in_unity;
	float allowed_near, allowed_far;
	float required_near, required_far;
	float start_from_head[16];
	int window_width, window_height;
	void *debug_output;
	void *rock_node_remove;
	void *rock_proto;
	void *rock_mesh;
} plugin;

/* ---- the ellipsoid ---- */

static double radians(double degrees)
{
	return degrees * M_PI / 180.0;
}

static double degrees(double radians)
{
	return radians * 180.0 / M_PI;
}

static void ecef_from_lla(double lat, double lon, double alt, double ecef[3])
{
	double phi = radians(lat), lambda = radians(lon);
	double n = WGS84_A / sqrt(1.0 - WGS84_E2 * sin(phi) * sin(phi));
	ecef[0] = (n + alt) * cos(phi) * cos(lambda);
	ecef[1] = (n + alt) * cos(phi) * sin(lambda);
	ecef[2] = (n * (1.0 - WGS84_E2) + alt) * sin(phi);
}

/* Bowring's iteration; the height formula holds at the poles too. */
static void lla_from_ecef(const double ecef[3], double *lat, double *lon, double *alt)
{
	double p = hypot(ecef[0], ecef[1]);
	double phi = atan2(ecef[2], p * (1.0 - WGS84_E2));
	double n = WGS84_A;
	for (int i = 0; i < 6; ++i)
	{
		double s = sin(phi);
		n = WGS84_A / sqrt(1.0 - WGS84_E2 * s * s);
		double h = p * cos(phi) + ecef[2] * s - WGS84_A * WGS84_A / n;
		phi = atan2(ecef[2], p * (1.0 - WGS84_E2 * n / (n + h)));
	}
	double s = sin(phi);
	n = WGS84_A / sqrt(1.0 - WGS84_E2 * s * s);
	*lat = degrees(phi);
	*lon = degrees(atan2(ecef[1], ecef[0]));
	*alt = p * cos(phi) + ecef[2] * s - WGS84_A * WGS84_A / n;
}

/* North, east and up (the ellipsoid's normal) at a place, in earth-centred coordinates. */
static void north_east_up(double lat, double lon, double north[3], double east[3], double up[3])
{
	double phi = radians(lat), lambda = radians(lon);
	north[0] = -sin(phi) * cos(lambda);
	north[1] = -sin(phi) * sin(lambda);
	north[2] = cos(phi);
	east[0] = -sin(lambda);
	east[1] = cos(lambda);
	east[2] = 0.0;
	up[0] = cos(phi) * cos(lambda);
	up[1] = cos(phi) * sin(lambda);
	up[2] = sin(phi);
}

/* ---- the globe frame ---- */

static int polar_axis(int up_direction)
{
	return ((up_direction % 3) + 3) % 3;
}

/* Earth-centred x, y, z go to globe axes polar+1, polar+2, polar (mod 3). */
static void globe_from_ecef(int up, const double e[3], double g[3])
{
	int polar = polar_axis(up);
	for (int i = 0; i < 3; ++i)
	{
		g[(polar + 1 + i) % 3] = e[i];
	}
}

static void ecef_from_globe(int up, const double g[3], double e[3])
{
	int polar = polar_axis(up);
	for (int i = 0; i < 3; ++i)
	{
		e[i] = g[(polar + 1 + i) % 3];
	}
}

/* ---- start space ---- */

static void start_frame(const GeoView *view, StartFrame *frame)
{
	double lat = view->geo_location.latitude_degrees;
	double lon = view->geo_location.longitude_degrees;
	double north[3], east[3], up[3], origin[3];
	north_east_up(lat, lon, north, east, up);
	ecef_from_lla(lat, lon, view->geo_location.altitude_meters, origin);

	double heading = radians(view->heading_degrees);
	double axes[3][3];
	for (int i = 0; i < 3; ++i)
	{
		double forward = cos(heading) * north[i] + sin(heading) * east[i];
		axes[0][i] = cos(heading) * east[i] - sin(heading) * north[i];
		axes[1][i] = up[i];
		axes[2][i] = -forward;
	}

	frame->up = view->up_direction;
	for (int r = 0; r < 3; ++r)
	{
		globe_from_ecef(frame->up, axes[r], frame->rot[r]);
	}
	globe_from_ecef(frame->up, origin, frame->origin);
	frame->anchor[0] = view->anchor_point_in_start_space.x;
	frame->anchor[1] = view->anchor_point_in_start_space.y;
	frame->anchor[2] = view->anchor_point_in_start_space.z;
	/* The viewer is never scaled below its size on the ground. */
	frame->scale = view->viewer_scale < 1.0 ? 1.0 : view->viewer_scale;
}

static void start_from_globe(const StartFrame *frame, const double g[3], double p[3])
{
	for (int r = 0; r < 3; ++r)
	{
		double sum = 0.0;
		for (int c = 0; c < 3; ++c)
		{
			sum += frame->rot[r][c] * (g[c] - frame->origin[c]);
		}
		p[r] = frame->anchor[r] + sum / frame->scale;
	}
}

static void globe_from_start(const StartFrame *frame, const double p[3], double g[3])
{
	for (int c = 0; c < 3; ++c)
	{
		double sum = 0.0;
		for (int r = 0; r < 3; ++r)
		{
			sum += frame->rot[r][c] * (p[r] - frame->anchor[r]);
		}
		g[c] = frame->origin[c] + sum * frame->scale;
	}
}

static void direction_in_start(const StartFrame *frame, const double e[3], double out[3])
{
	double g[3];
	globe_from_ecef(frame->up, e, g);
	for (int r = 0; r < 3; ++r)
	{
		out[r] = frame->rot[r][0] * g[0] + frame->rot[r][1] * g[1] + frame->rot[r][2] * g[2];
	}
}

/* ---- life cycle ---- */

EXPORT void InitPlugin(void)
{
	memset(&plugin, 0, sizeof(plugin));
	plugin.view.viewer_scale = 1.0;
	plugin.view.up_direction = 2;
}

EXPORT void StartPlugin(int width, int height, float refresh_rate, const char *cache_path,
	const char *server_url, int server_epoch)
{
	(void)refresh_rate;
	(void)cache_path;
	(void)server_url;
	(void)server_epoch;
	plugin.window_width = width;
	plugin.window_height = height;
	plugin.started = 1;
}

EXPORT void StopPlugin(void)
{
	plugin.started = 0;
	plugin.rock_node_remove = NULL;
	plugin.rock_proto = NULL;
	plugin.rock_mesh = NULL;
}

EXPORT void FreeNativeMemory(void *memory)
{
	free(memory);
}

/* ---- settings kept for the renderer and the streamer, which the stand-in does not have ---- */

EXPORT void SetUnityDebugOutputFunc(void *function)
{
	plugin.debug_output = function;
}

EXPORT void SetUnityRockNodeRemoveCallback(void *function)
{
	plugin.rock_node_remove = function;
}

EXPORT void SetUnityRockProtoCallback(void *function)
{
	plugin.rock_proto = function;
}

EXPORT void SetUnityRockMeshCallback(void *function)
{
	plugin.rock_mesh = function;
}

EXPORT void SetDecodeProtoInUnityEnabled(int decode_proto_in_unity)
{
	plugin.decode_proto_in_unity = decode_proto_in_unity;
}

EXPORT void SetMaxCacheSize(int max_cache)
{
	plugin.max_cache_size = max_cache;
}

EXPORT void SetDateAndTime(double seconds_since_epoch)
{
	plugin.date_and_time = seconds_since_epoch;
}

EXPORT void SetEarthLevelOfDetailBias(double lod_bias)
{
	plugin.level_of_detail_bias = lod_bias;
}

EXPORT void UpdateFromUnity(const float *start_from_head, int window_width, int window_height,
	const float *head_from_left_eye, const float *head_from_right_eye, float fov_degrees,
	float aspect_ratio)
{
	(void)head_from_left_eye;
	(void)head_from_right_eye;
	(void)fov_degrees;
	(void)aspect_ratio;
	memcpy(plugin.start_from_head, start_from_head, sizeof(plugin.start_from_head));
	plugin.window_width = window_width;
	plugin.window_height = window_height;
}

/* No tile is streamed, so none was created and none is shown. */
EXPORT void OnGameObjectCreated(const void *node_path)
{
	(void)node_path;
}

/* The caller frees the result and each of its arrays with FreeNativeMemory, also when empty. */
EXPORT int GetTraversalResult(TraversalResult **result)
{
	TraversalResult *r = malloc(sizeof(TraversalResult));
	r->major = malloc(1);
	r->minor = malloc(1);
	r->num_digits = malloc(1);
	r->opacity = malloc(1);
	r->octant_mask = malloc(1);
	*result = r;
	return 0;
}

/* ---- clip planes ---- */

EXPORT void SetAllowedClipPlanesInHeadSpace(float near_plane, float far_plane)
{
	plugin.allowed_near = near_plane;
	plugin.allowed_far = far_plane;
}

EXPORT void SetRequiredClipPlanesInHeadSpace(float near_plane, float far_plane)
{
	plugin.required_near = near_plane;
	plugin.required_far = far_plane;
}

/* Near: the required plane. Far: out to the horizon seen from the GeoView's altitude (at least
 * the required plane), within the allowed far plane. */
EXPORT void GetClipPlanesInEyeSpace(float *near_plane, float *far_plane)
{
	double h = plugin.view.geo_location.altitude_meters;
	double scale = plugin.view.viewer_scale < 1.0 ? 1.0 : plugin.view.viewer_scale;
	double horizon = h > 0.0 ? sqrt(h * (2.0 * WGS84_A + h)) / scale : 0.0;
	double far_value = horizon > plugin.required_far ? horizon : plugin.required_far;
	if (far_value > plugin.allowed_far)
	{
		far_value = plugin.allowed_far;
	}
	*near_plane = plugin.required_near;
	*far_plane = (float)far_value;
}

/* ---- the view and the conversions ---- */

EXPORT void SetGeoView(const GeoView *view)
{
	plugin.view = *view;
}

/* Row-major 4 x 4: start = M * (globe, 1). */
EXPORT void ComputeStartFromKeyholeTransform(const GeoView *view, double *matrix)
{
	StartFrame frame;
	start_frame(view, &frame);
	double zero[3] = { 0.0, 0.0, 0.0 }, at_zero[3];
	start_from_globe(&frame, zero, at_zero);
	for (int r = 0; r < 3; ++r)
	{
		for (int c = 0; c < 3; ++c)
		{
			matrix[r * 4 + c] = frame.rot[r][c] / frame.scale;
		}
		matrix[r * 4 + 3] = at_zero[r];
	}
	matrix[12] = 0.0;
	matrix[13] = 0.0;
	matrix[14] = 0.0;
	matrix[15] = 1.0;
}

EXPORT void GetPointInStartSpaceFromGeoLocation(double latitude_degrees, double longitude_degrees,
	double altitude_meters, double *point)
{
	StartFrame frame;
	start_frame(&plugin.view, &frame);
	double e[3], g[3];
	ecef_from_lla(latitude_degrees, longitude_degrees, altitude_meters, e);
	globe_from_ecef(frame.up, e, g);
	start_from_globe(&frame, g, point);
}

EXPORT void GetGeoLocationFromPointInStartSpace(const double *point, double *latitude_degrees,
	double *longitude_degrees, double *altitude_meters)
{
	StartFrame frame;
	start_frame(&plugin.view, &frame);
	double g[3], e[3];
	globe_from_start(&frame, point, g);
	ecef_from_globe(frame.up, g, e);
	lla_from_ecef(e, latitude_degrees, longitude_degrees, altitude_meters);
}

EXPORT void GetNorthEastSkyVectorsInStartSpaceFromGeoLocation(double latitude_degrees,
	double longitude_degrees, double altitude_meters, double *north, double *east, double *sky)
{
	(void)altitude_meters;
	StartFrame frame;
	start_frame(&plugin.view, &frame);
	double n[3], e[3], u[3];
	north_east_up(latitude_degrees, longitude_degrees, n, e, u);
	direction_in_start(&frame, n, north);
	direction_in_start(&frame, e, east);
	direction_in_start(&frame, u, sky);
}
