/* Stand-in for ContourPolygons.dll, the Windows contouring library BrameRo.Utilities' ContourUtility calls:
   grids scattered points, contours the grid and saves shapefiles, handing the work to GDAL/OGR. */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <math.h>
#include <pthread.h>
#include <gdal.h>
#include <gdal_alg.h>
#include <ogr_api.h>
#include <cpl_conv.h>
#include <cpl_error.h>
#include <cpl_string.h>

/* Codes the caller checks; handles start above them so no handle reads as a code. */
#define RC_OK 0
#define RC_ERROR -1
#define RC_NO_MEMORY -2
#define RC_EXIST 1
#define FIRST_HANDLE 100
/* ContourUtility's vertex buffers hold 10000 points; no more are written into them. */
#define CALLER_BUFFER 10000

typedef struct
{
    double Value;
    int Polygon;    /* the polygon a ring belongs to (its first ring is the outer one), -1 for a line */
    int Count;
    double *X, *Y;
} Line;

typedef struct
{
    Line *Items;
    int Count, Capacity;
} LineList;

typedef struct
{
    int Columns, Rows;
    double *ColumnCoord, *RowCoord;
    double *Values;         /* Columns * Rows, index Columns * row + column */
    int *Types;             /* 1 where a node has a value, 0 where it is empty */
    int PointCount;
    double *PX, *PY, *PZ;
    double EmptyValue;
    double MinDistance;
    int MinLineLength;
    LineList Contours;      /* rings of the contour polygons */
    LineList OpenContours;  /* contour lines */
    LineList Splines;
    volatile int Progress, Cancelled, Running;
    int HasThread;
    pthread_t Thread;
} Contour;

static Contour **Objects;
static int ObjectCount;
static pthread_mutex_t ObjectsLock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t GdalOnce = PTHREAD_ONCE_INIT;

static void RegisterGdal(void)
{
    GDALAllRegister();
}

static Contour *Get(int handle)
{
    Contour *c = NULL;
    pthread_mutex_lock(&ObjectsLock);
    if (handle >= FIRST_HANDLE && handle - FIRST_HANDLE < ObjectCount)
        c = Objects[handle - FIRST_HANDLE];
    pthread_mutex_unlock(&ObjectsLock);
    return c;
}

static double *CopyDoubles(const double *source, int n)
{
    double *copy = malloc(sizeof(double) * (n > 0 ? n : 1));
    if (copy && n > 0)
        memcpy(copy, source, sizeof(double) * n);
    return copy;
}

static void ClearLines(LineList *list)
{
    int i;
    for (i = 0; i < list->Count; i++)
    {
        free(list->Items[i].X);
        free(list->Items[i].Y);
    }
    free(list->Items);
    memset(list, 0, sizeof(LineList));
}

/* Takes ownership of x and y. */
static int AddLine(LineList *list, double value, int polygon, int count, double *x, double *y)
{
    if (list->Count == list->Capacity)
    {
        int capacity = list->Capacity ? list->Capacity * 2 : 64;
        Line *items = realloc(list->Items, sizeof(Line) * capacity);
        if (!items)
        {
            free(x);
            free(y);
            return RC_NO_MEMORY;
        }
        list->Items = items;
        list->Capacity = capacity;
    }
    list->Items[list->Count].Value = value;
    list->Items[list->Count].Polygon = polygon;
    list->Items[list->Count].Count = count;
    list->Items[list->Count].X = x;
    list->Items[list->Count].Y = y;
    list->Count++;
    return RC_OK;
}

/* Spacing of an evenly spaced axis; a single or repeated coordinate counts as spacing 1. */
static double Step(const double *coord, int n)
{
    double step = n > 1 ? (coord[n - 1] - coord[0]) / (n - 1) : 1;
    return step != 0 ? step : 1;
}

static void ClearGrid(Contour *c)
{
    free(c->ColumnCoord);
    free(c->RowCoord);
    free(c->Values);
    free(c->Types);
    c->ColumnCoord = c->RowCoord = c->Values = NULL;
    c->Types = NULL;
    c->Columns = c->Rows = 0;
}

int ContourPolygonsCreate(void)
{
    int i, handle = RC_NO_MEMORY;
    Contour *c;

    pthread_once(&GdalOnce, RegisterGdal);
    c = calloc(1, sizeof(Contour));
    if (!c)
        return RC_NO_MEMORY;
    c->EmptyValue = -1e30;
    c->MinDistance = -1;
    pthread_mutex_lock(&ObjectsLock);
    for (i = 0; i < ObjectCount && Objects[i]; i++)
        ;
    if (i == ObjectCount)
    {
        Contour **objects = realloc(Objects, sizeof(Contour *) * (ObjectCount + 16));
        if (objects)
        {
            memset(objects + ObjectCount, 0, sizeof(Contour *) * 16);
            Objects = objects;
            ObjectCount += 16;
        }
    }
    if (i < ObjectCount)
    {
        Objects[i] = c;
        handle = FIRST_HANDLE + i;
    }
    pthread_mutex_unlock(&ObjectsLock);
    if (handle == RC_NO_MEMORY)
        free(c);
    return handle;
}

int ContourPolygonsDelete(int handle)
{
    Contour *c = Get(handle);
    if (!c)
        return RC_ERROR;
    if (c->HasThread)
    {
        c->Cancelled = 1;
        pthread_join(c->Thread, NULL);
    }
    pthread_mutex_lock(&ObjectsLock);
    Objects[handle - FIRST_HANDLE] = NULL;
    pthread_mutex_unlock(&ObjectsLock);
    ClearGrid(c);
    free(c->PX);
    free(c->PY);
    free(c->PZ);
    ClearLines(&c->Contours);
    ClearLines(&c->OpenContours);
    ClearLines(&c->Splines);
    free(c);
    return RC_OK;
}

/* The grid nodes: column coordinates (x) and row coordinates (y), each evenly spaced. */
int ContourPolygonsSetGrid(int handle, int columns, double *columnCoord, int rows, double *rowCoord)
{
    Contour *c = Get(handle);
    if (!c || columns < 1 || rows < 1)
        return RC_ERROR;
    ClearGrid(c);
    c->ColumnCoord = CopyDoubles(columnCoord, columns);
    c->RowCoord = CopyDoubles(rowCoord, rows);
    if (!c->ColumnCoord || !c->RowCoord)
        return RC_NO_MEMORY;
    c->Columns = columns;
    c->Rows = rows;
    return RC_OK;
}

/* The value that marks an empty node; returns the previous one. */
double ContourPolygonsSetEmptyValue(int handle, double value)
{
    Contour *c = Get(handle);
    double previous;
    if (!c)
        return value;
    previous = c->EmptyValue;
    c->EmptyValue = value;
    return previous;
}

/* The scattered readings to grid. */
int ContourPolygonsSetData(int handle, int n, double *x, double *y, double *z)
{
    Contour *c = Get(handle);
    if (!c || n < 0)
        return RC_ERROR;
    free(c->PX);
    free(c->PY);
    free(c->PZ);
    c->PX = CopyDoubles(x, n);
    c->PY = CopyDoubles(y, n);
    c->PZ = CopyDoubles(z, n);
    c->PointCount = n;
    if (!c->PX || !c->PY || !c->PZ)
        return RC_NO_MEMORY;
    return RC_OK;
}

static int CPL_STDCALL GridProgress(double complete, const char *message, void *arg)
{
    Contour *c = arg;
    c->Progress = (int)(complete * 100);
    return !c->Cancelled;
}

/* True when the readings span an area, not all on one line, as a triangulation needs. */
static int SpanArea(const Contour *c)
{
    int i, k;
    double ax, ay, bx, by;
    for (k = 1; k < c->PointCount && c->PX[k] == c->PX[0] && c->PY[k] == c->PY[0]; k++)
        ;
    if (k >= c->PointCount)
        return 0;
    ax = c->PX[k] - c->PX[0];
    ay = c->PY[k] - c->PY[0];
    for (i = k + 1; i < c->PointCount; i++)
    {
        bx = c->PX[i] - c->PX[0];
        by = c->PY[i] - c->PY[0];
        if (fabs(ax * by - ay * bx) > 1e-9 * (fabs(ax) + fabs(ay)) * (fabs(bx) + fabs(by)))
            return 1;
    }
    return 0;
}

/* Grids the readings onto the nodes: linear interpolation on their Delaunay triangulation, nodes
   outside it take a reading within one grid step or stay empty; fewer than three readings, or
   readings in a line, give inverse distance. */
static int Calculate(Contour *c)
{
    int i, n;
    double dx, dy, xMin, xMax, yMin, yMax;
    CPLErr error;
    GDALGridLinearOptions linear;
    GDALGridInverseDistanceToAPowerOptions distance;

    c->Progress = 0;
    if (c->Columns < 1 || c->Rows < 1)
        return RC_ERROR;
    n = c->Columns * c->Rows;
    free(c->Values);
    free(c->Types);
    c->Values = malloc(sizeof(double) * n);
    c->Types = calloc(n, sizeof(int));
    if (!c->Values || !c->Types)
        return RC_NO_MEMORY;
    for (i = 0; i < n; i++)
        c->Values[i] = c->EmptyValue;
    if (c->PointCount == 0)
    {
        c->Progress = 100;
        return RC_OK;
    }

    /* GDAL puts node i at xMin + (i + 0.5) * step, so the extent reaches half a step past the axes. */
    dx = Step(c->ColumnCoord, c->Columns);
    dy = Step(c->RowCoord, c->Rows);
    xMin = c->ColumnCoord[0] - dx / 2;
    xMax = xMin + dx * c->Columns;
    yMin = c->RowCoord[0] - dy / 2;
    yMax = yMin + dy * c->Rows;

    memset(&linear, 0, sizeof(linear));
    linear.nSizeOfStructure = sizeof(linear);
    linear.dfRadius = dx > dy ? dx : dy;
    linear.dfNoDataValue = c->EmptyValue;
    CPLPushErrorHandler(CPLQuietErrorHandler);
    error = CE_Failure;
    if (SpanArea(c))
        error = GDALGridCreate(GGA_Linear, &linear, c->PointCount, c->PX, c->PY, c->PZ,
                               xMin, xMax, yMin, yMax, c->Columns, c->Rows, GDT_Float64, c->Values,
                               GridProgress, c);
    CPLPopErrorHandler();
    if (error != CE_None && !c->Cancelled)
    {
        memset(&distance, 0, sizeof(distance));
        distance.nSizeOfStructure = sizeof(distance);
        distance.dfPower = 2;
        distance.dfNoDataValue = c->EmptyValue;
        error = GDALGridCreate(GGA_InverseDistanceToAPower, &distance, c->PointCount, c->PX, c->PY, c->PZ,
                               xMin, xMax, yMin, yMax, c->Columns, c->Rows, GDT_Float64, c->Values,
                               GridProgress, c);
    }
    if (error != CE_None)
        return RC_ERROR;
    for (i = 0; i < n; i++)
        c->Types[i] = c->Values[i] != c->EmptyValue;
    c->Progress = 100;
    return RC_OK;
}

int ContourPolygonsCalculate(int handle)
{
    Contour *c = Get(handle);
    if (!c || c->Running)
        return RC_ERROR;
    c->Cancelled = 0;
    return Calculate(c);
}

static void *CalculateThread(void *arg)
{
    Contour *c = arg;
    Calculate(c);
    c->Running = 0;
    return NULL;
}

/* Grids in a thread of its own; IsFinish, GetCurrentProgress and Cancel follow it. */
int ContourPolygonsCalculateInThread(int handle)
{
    Contour *c = Get(handle);
    if (!c)
        return RC_ERROR;
    if (c->Running)
        return RC_EXIST;
    if (c->HasThread)
        pthread_join(c->Thread, NULL);
    c->Cancelled = 0;
    c->Running = 1;
    c->HasThread = pthread_create(&c->Thread, NULL, CalculateThread, c) == 0;
    if (!c->HasThread)
    {
        c->Running = 0;
        return RC_ERROR;
    }
    return RC_OK;
}

int ContourPolygonsCancel(int handle)
{
    Contour *c = Get(handle);
    if (!c)
        return RC_ERROR;
    c->Cancelled = 1;
    return RC_OK;
}

int ContourPolygonsIsFinish(int handle)
{
    Contour *c = Get(handle);
    return !c || !c->Running;
}

/* Percent of the gridding done, 0 to 100. */
int ContourPolygonsGetCurrentProgress(int handle)
{
    Contour *c = Get(handle);
    return c ? c->Progress : 0;
}

int ContourPolygonsGetValues(int handle, double *values)
{
    Contour *c = Get(handle);
    if (!c || !c->Values)
        return RC_ERROR;
    memcpy(values, c->Values, sizeof(double) * c->Columns * c->Rows);
    return RC_OK;
}

int ContourPolygonsGetTypes(int handle, int *types)
{
    Contour *c = Get(handle);
    if (!c || !c->Types)
        return RC_ERROR;
    memcpy(types, c->Types, sizeof(int) * c->Columns * c->Rows);
    return RC_OK;
}

/* A grid given whole: axes, node values, and node types (0 = empty). */
int ContourPolygonsSetGridValuesEx(int handle, int columns, int rows, double *columnCoord, double *rowCoord,
                                   double *values, int *types)
{
    Contour *c = Get(handle);
    int n = columns * rows, rc = ContourPolygonsSetGrid(handle, columns, columnCoord, rows, rowCoord);
    if (rc != RC_OK)
        return rc;
    c->Values = CopyDoubles(values, n);
    c->Types = malloc(sizeof(int) * n);
    if (!c->Values || !c->Types)
        return RC_NO_MEMORY;
    memcpy(c->Types, types, sizeof(int) * n);
    return RC_OK;
}

/* Lowest and highest value of the nodes that are not empty; RC_ERROR (and 0, 0) when all are. */
int ContourPolygonsGridGetMinMax(int handle, double *min, double *max)
{
    Contour *c = Get(handle);
    int i, found = 0;
    *min = *max = 0;
    if (!c || !c->Values)
        return RC_ERROR;
    for (i = 0; i < c->Columns * c->Rows; i++)
    {
        if (!c->Types[i])
            continue;
        if (!found || c->Values[i] < *min)
            *min = c->Values[i];
        if (!found || c->Values[i] > *max)
            *max = c->Values[i];
        found = 1;
    }
    return found ? RC_OK : RC_ERROR;
}

/* Vertices closer than this to the last one kept are dropped (0 or less: off); returns the previous. */
double ContourPolygonsSetDistanceFromPointsFilter(int handle, double distance)
{
    Contour *c = Get(handle);
    double previous;
    if (!c)
        return distance;
    previous = c->MinDistance;
    c->MinDistance = distance;
    return previous;
}

/* Contour lines with fewer vertices than this are dropped; returns the previous. Polygon rings are
   kept whole, so that the polygons still cover the grid. */
int ContourPolygonsSetMinLineLenghtFilter(int handle, int minimum)
{
    Contour *c = Get(handle);
    int previous;
    if (!c)
        return RC_ERROR;
    previous = c->MinLineLength;
    c->MinLineLength = minimum;
    return previous;
}

/* Copies a geometry's vertices into a new line, applying the distance filter (ends are kept). */
static int AddGeometry(Contour *c, LineList *list, OGRGeometryH geometry, double value, int polygon)
{
    int i, count = OGR_G_GetPointCount(geometry), kept = 0;
    double *x = malloc(sizeof(double) * (count > 0 ? count : 1));
    double *y = malloc(sizeof(double) * (count > 0 ? count : 1));
    if (!x || !y)
    {
        free(x);
        free(y);
        return RC_NO_MEMORY;
    }
    for (i = 0; i < count; i++)
    {
        double px = OGR_G_GetX(geometry, i), py = OGR_G_GetY(geometry, i);
        if (c->MinDistance > 0 && kept > 0 && i < count - 1
            && hypot(px - x[kept - 1], py - y[kept - 1]) < c->MinDistance)
            continue;
        x[kept] = px;
        y[kept] = py;
        kept++;
    }
    if (polygon < 0 && kept < c->MinLineLength)
    {
        free(x);
        free(y);
        return RC_OK;
    }
    return AddLine(list, value, polygon, kept, x, y);
}

/* Runs GDAL's contour generator over the grid into a new in-memory layer. */
static OGRLayerH Generate(GDALRasterBandH band, GDALDatasetH vectors, const char *levels, int polygonize)
{
    char noData[64];
    char **options = NULL;
    OGRLayerH layer = GDALDatasetCreateLayer(vectors, polygonize ? "polygons" : "lines", NULL,
                                             polygonize ? wkbMultiPolygon : wkbLineString, NULL);
    OGRFieldDefnH field;
    const char *names[] = { "ID", "LOW", "HIGH" };
    int i;

    for (i = 0; i < (polygonize ? 3 : 2); i++)
    {
        field = OGR_Fld_Create(names[i], i == 0 ? OFTInteger : OFTReal);
        OGR_L_CreateField(layer, field, TRUE);
        OGR_Fld_Destroy(field);
    }
    snprintf(noData, sizeof(noData), "NODATA=%.17g", GDALGetRasterNoDataValue(band, NULL));
    options = CSLAddString(options, levels);
    options = CSLAddString(options, noData);
    options = CSLAddString(options, "ID_FIELD=0");
    if (polygonize)
    {
        options = CSLAddString(options, "ELEV_FIELD_MIN=1");
        options = CSLAddString(options, "ELEV_FIELD_MAX=2");
        options = CSLAddString(options, "POLYGONIZE=YES");
    }
    else
        options = CSLAddString(options, "ELEV_FIELD=1");
    if (GDALContourGenerateEx(band, layer, options, NULL, NULL) != CE_None)
        layer = NULL;
    CSLDestroy(options);
    return layer;
}

static int CompareDoubles(const void *a, const void *b)
{
    double d = *(const double *)a - *(const double *)b;
    return d < 0 ? -1 : d > 0;
}

/* Contours the grid at levels[0..last]: the polygons between levels (each carrying the level it lies
   above; below the first level, the grid's lowest value) and the contour lines at each level. */
int ContourPolygonsCalculateContours(int handle, int last, double *levels)
{
    Contour *c = Get(handle);
    int i, r, count = last + 1, polygon = 0, rc = RC_OK;
    size_t length;
    double min, max, geoTransform[6], *row, *sorted;
    char *text;
    GDALDatasetH raster, vectors;
    GDALRasterBandH band;
    OGRLayerH layer;
    OGRFeatureH feature;

    if (!c || !c->Values || count < 1)
        return RC_ERROR;
    ClearLines(&c->Contours);
    ClearLines(&c->OpenContours);
    ClearLines(&c->Splines);
    if (ContourPolygonsGridGetMinMax(handle, &min, &max) != RC_OK)
        return RC_OK;

    sorted = CopyDoubles(levels, count);
    text = malloc(32 * count + 16);
    row = malloc(sizeof(double) * c->Columns);
    if (!sorted || !text || !row)
    {
        free(sorted);
        free(text);
        free(row);
        return RC_NO_MEMORY;
    }
    qsort(sorted, count, sizeof(double), CompareDoubles);
    strcpy(text, "FIXED_LEVELS=");
    for (i = 0; i < count; i++)
    {
        if (i > 0 && sorted[i] == sorted[i - 1])
            continue;
        length = strlen(text);
        snprintf(text + length, 32, "%s%.17g", length > 13 ? "," : "", sorted[i]);
    }

    /* The raster is north up: grid row r (rows run south to north) is raster line Rows - 1 - r. */
    raster = GDALCreate(GDALGetDriverByName("MEM"), "", c->Columns, c->Rows, 1, GDT_Float64, NULL);
    geoTransform[1] = Step(c->ColumnCoord, c->Columns);
    geoTransform[5] = -Step(c->RowCoord, c->Rows);
    geoTransform[0] = c->ColumnCoord[0] - geoTransform[1] / 2;
    geoTransform[3] = c->RowCoord[0] - geoTransform[5] * (c->Rows - 0.5);
    geoTransform[2] = geoTransform[4] = 0;
    GDALSetGeoTransform(raster, geoTransform);
    band = GDALGetRasterBand(raster, 1);
    GDALSetRasterNoDataValue(band, c->EmptyValue);
    for (r = 0; r < c->Rows; r++)
    {
        for (i = 0; i < c->Columns; i++)
            row[i] = c->Types[c->Columns * r + i] ? c->Values[c->Columns * r + i] : c->EmptyValue;
        if (GDALRasterIO(band, GF_Write, 0, c->Rows - 1 - r, c->Columns, 1, row, c->Columns, 1,
                         GDT_Float64, 0, 0) != CE_None)
            rc = RC_ERROR;
    }

    vectors = GDALCreate(GDALGetDriverByName("Memory"), "", 0, 0, 0, GDT_Unknown, NULL);
    layer = rc == RC_OK ? Generate(band, vectors, text, 1) : NULL;
    if (!layer)
        rc = RC_ERROR;
    while (rc == RC_OK && (feature = OGR_L_GetNextFeature(layer)) != NULL)
    {
        OGRGeometryH geometry = OGR_F_GetGeometryRef(feature);
        double value = OGR_F_GetFieldAsDouble(feature, 2) <= sorted[0] ? min : OGR_F_GetFieldAsDouble(feature, 1);
        int p, k;
        for (p = 0; geometry && p < OGR_G_GetGeometryCount(geometry) && rc == RC_OK; p++, polygon++)
        {
            OGRGeometryH part = OGR_G_GetGeometryRef(geometry, p);
            for (k = 0; k < OGR_G_GetGeometryCount(part) && rc == RC_OK; k++)
                rc = AddGeometry(c, &c->Contours, OGR_G_GetGeometryRef(part, k), value, polygon);
        }
        OGR_F_Destroy(feature);
    }
    layer = rc == RC_OK ? Generate(band, vectors, text, 0) : NULL;
    if (!layer)
        rc = RC_ERROR;
    while (rc == RC_OK && (feature = OGR_L_GetNextFeature(layer)) != NULL)
    {
        OGRGeometryH geometry = OGR_F_GetGeometryRef(feature);
        if (geometry)
            rc = AddGeometry(c, &c->OpenContours, geometry, OGR_F_GetFieldAsDouble(feature, 1), -1);
        OGR_F_Destroy(feature);
    }
    GDALClose(vectors);
    GDALClose(raster);
    free(sorted);
    free(text);
    free(row);
    return rc;
}

int ContourPolygonsGetContoursCount(int handle)
{
    Contour *c = Get(handle);
    return c ? c->Contours.Count : 0;
}

int ContourPolygonsGetOpenContoursCount(int handle)
{
    Contour *c = Get(handle);
    return c ? c->OpenContours.Count : 0;
}

int ContourPolygonsGetSplinesCount(int handle)
{
    Contour *c = Get(handle);
    return c ? c->Splines.Count : 0;
}

/* Vertex count and value of line i; returns the vertex count, or RC_ERROR. */
static int Parameter(const LineList *list, int i, int *count, double *value)
{
    *count = 0;
    *value = 0;
    if (i < 0 || i >= list->Count)
        return RC_ERROR;
    *count = list->Items[i].Count;
    *value = list->Items[i].Value;
    return *count;
}

static int Vertices(const LineList *list, int i, int *count, double *x, double *y)
{
    *count = 0;
    if (i < 0 || i >= list->Count)
        return RC_ERROR;
    *count = list->Items[i].Count < CALLER_BUFFER ? list->Items[i].Count : CALLER_BUFFER;
    memcpy(x, list->Items[i].X, sizeof(double) * *count);
    memcpy(y, list->Items[i].Y, sizeof(double) * *count);
    return RC_OK;
}

int ContourPolygonsGetLineParameter(int handle, int i, int *count, double *value)
{
    Contour *c = Get(handle);
    *count = 0;
    return c ? Parameter(&c->Contours, i, count, value) : RC_ERROR;
}

int ContourPolygonsGetOpenLineParameter(int handle, int i, int *count, double *value)
{
    Contour *c = Get(handle);
    *count = 0;
    return c ? Parameter(&c->OpenContours, i, count, value) : RC_ERROR;
}

int ContourPolygonsGetSplineParameter(int handle, int i, int *count, double *value)
{
    Contour *c = Get(handle);
    *count = 0;
    return c ? Parameter(&c->Splines, i, count, value) : RC_ERROR;
}

int ContourPolygonsGetContourVertices(int handle, int i, int *count, double *x, double *y)
{
    Contour *c = Get(handle);
    *count = 0;
    return c ? Vertices(&c->Contours, i, count, x, y) : RC_ERROR;
}

int ContourPolygonsGetOpenContourVertices(int handle, int i, int *count, double *x, double *y)
{
    Contour *c = Get(handle);
    *count = 0;
    return c ? Vertices(&c->OpenContours, i, count, x, y) : RC_ERROR;
}

int ContourPolygonsGetSplineVertices(int handle, int i, int *count, double *x, double *y)
{
    Contour *c = Get(handle);
    *count = 0;
    return c ? Vertices(&c->Splines, i, count, x, y) : RC_ERROR;
}

/* Smooths every line of source into the splines: each cycle cuts every corner at a quarter and three
   quarters of its segments (Chaikin's quadratic B-spline). Closed lines stay closed, open ends stay. */
static int Smooth(Contour *c, const LineList *source, int cycles)
{
    int i, k, s, rc = RC_OK;
    ClearLines(&c->Splines);
    for (i = 0; i < source->Count && rc == RC_OK; i++)
    {
        const Line *line = &source->Items[i];
        int n = line->Count;
        double *x = CopyDoubles(line->X, n), *y = CopyDoubles(line->Y, n);
        for (s = 0; s < cycles && n >= 3 && x && y; s++)
        {
            int closed = x[0] == x[n - 1] && y[0] == y[n - 1], m = 0;
            double *nx = malloc(sizeof(double) * 2 * n), *ny = malloc(sizeof(double) * 2 * n);
            if (nx && ny)
            {
                if (!closed)
                {
                    nx[m] = x[0];
                    ny[m++] = y[0];
                }
                for (k = 0; k < n - 1; k++)
                {
                    nx[m] = 0.75 * x[k] + 0.25 * x[k + 1];
                    ny[m++] = 0.75 * y[k] + 0.25 * y[k + 1];
                    nx[m] = 0.25 * x[k] + 0.75 * x[k + 1];
                    ny[m++] = 0.25 * y[k] + 0.75 * y[k + 1];
                }
                nx[m] = closed ? nx[0] : x[n - 1];
                ny[m++] = closed ? ny[0] : y[n - 1];
            }
            free(x);
            free(y);
            x = nx;
            y = ny;
            n = m;
        }
        if (!x || !y)
        {
            free(x);
            free(y);
            rc = RC_NO_MEMORY;
        }
        else
            rc = AddLine(&c->Splines, line->Value, line->Polygon, n, x, y);
    }
    return rc;
}

/* Splines of the polygon rings. */
int ContourPolygonsCalculateSplines(int handle, int cycles)
{
    Contour *c = Get(handle);
    return c ? Smooth(c, &c->Contours, cycles) : RC_ERROR;
}

/* Splines of the contour lines. */
int ContourPolygonsCalculateOpenSplines(int handle, int cycles)
{
    Contour *c = Get(handle);
    return c ? Smooth(c, &c->OpenContours, cycles) : RC_ERROR;
}

static OGRGeometryH MakeLine(const Line *line, OGRwkbGeometryType type)
{
    OGRGeometryH geometry = OGR_G_CreateGeometry(type);
    int i;
    for (i = 0; i < line->Count; i++)
        OGR_G_AddPoint_2D(geometry, line->X[i], line->Y[i]);
    return geometry;
}

/* Writes the lines as a shapefile with a VALUE field: polygons (rings grouped by polygon) or lines. */
static int SaveLines(const LineList *list, const char *name, int polygons)
{
    GDALDriverH driver = GDALGetDriverByName("ESRI Shapefile");
    GDALDatasetH dataset;
    OGRLayerH layer;
    OGRFieldDefnH field;
    OGRGeometryH geometry = NULL;
    int i, rc = RC_OK;
    char *layerName;

    CPLPushErrorHandler(CPLQuietErrorHandler);
    GDALDeleteDataset(driver, name);
    CPLPopErrorHandler();
    dataset = GDALCreate(driver, name, 0, 0, 0, GDT_Unknown, NULL);
    if (!dataset)
        return RC_ERROR;
    layerName = CPLStrdup(CPLGetBasename(name));
    layer = GDALDatasetCreateLayer(dataset, layerName, NULL, polygons ? wkbPolygon : wkbLineString, NULL);
    CPLFree(layerName);
    field = OGR_Fld_Create("VALUE", OFTReal);
    if (!layer || OGR_L_CreateField(layer, field, TRUE) != OGRERR_NONE)
        rc = RC_ERROR;
    OGR_Fld_Destroy(field);
    for (i = 0; i < list->Count && rc == RC_OK; i++)
    {
        const Line *line = &list->Items[i];
        if (polygons)
        {
            if (!geometry)
                geometry = OGR_G_CreateGeometry(wkbPolygon);
            OGR_G_AddGeometryDirectly(geometry, MakeLine(line, wkbLinearRing));
            if (i + 1 < list->Count && list->Items[i + 1].Polygon == line->Polygon && line->Polygon >= 0)
                continue;
        }
        else
            geometry = MakeLine(line, wkbLineString);
        {
            OGRFeatureH feature = OGR_F_Create(OGR_L_GetLayerDefn(layer));
            OGR_F_SetFieldDouble(feature, 0, line->Value);
            OGR_F_SetGeometryDirectly(feature, geometry);
            if (OGR_L_CreateFeature(layer, feature) != OGRERR_NONE)
                rc = RC_ERROR;
            OGR_F_Destroy(feature);
            geometry = NULL;
        }
    }
    GDALClose(dataset);
    return rc;
}

/* Code 1: the contour polygons; 2: their outlines as lines; 3: the contour lines. */
int ContourPolygonsSaveContoursAsShapefile(int handle, const char *name, int code)
{
    Contour *c = Get(handle);
    if (!c || code < 1 || code > 3)
        return RC_ERROR;
    return SaveLines(code == 3 ? &c->OpenContours : &c->Contours, name, code == 1);
}

/* Code 1: the splines as polygons; 2: as lines. */
int ContourPolygonsSaveSplinesAsShapefile(int handle, const char *name, int code)
{
    Contour *c = Get(handle);
    if (!c || code < 1 || code > 2)
        return RC_ERROR;
    return SaveLines(&c->Splines, name, code == 1);
}
